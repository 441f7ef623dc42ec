/*
 * Builds one mesh out of grid-aligned quads, each textured with a sprite taken from an atlas. Each
 * AddBackgroundMesh call appends four corner vertices and two triangles to shared parallel lists,
 * plus four colors and four UVs when the atlas has the sprite. Nothing reaches the GPU until
 * DrawMesh copies those lists into the MeshFilter's mesh and sets the render queue from the parent
 * UIPanel. Clear empties every list so a new layout can be built, so the order of use is Clear, a
 * run of AddBackgroundMesh calls, then DrawMesh.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CustomMeshTile : MonoBehaviour {
	/// <summary>
	/// Supplies the sprite rectangles and the texture whose pixel size turns them into UVs; it must
	/// be set before any AddBackgroundMesh call.
	/// </summary>
	public UIAtlas atlas;
	/// <summary>
	/// Grid size in cells; half of width*maxCols and of height*maxRows is subtracted from every
	/// quad, so the whole grid is centered on the object's origin.
	/// </summary>
	public float maxCols;
	public float maxRows;

	public int count = 0;	// object가 추가된 횟수

	/// <summary>
	/// Cell size in local units; with width 70 and maxCols 10 the grid spans x from -350 to 350.
	/// </summary>
	public float width = 70.0f;
	public float height = 70.0f;

	/// <summary>
	/// Per-vertex lists grow by four per quad and triangleList by six indices per quad; the second
	/// UV and color lists are filled only by the two-sprite overload.
	/// </summary>
	public List<Vector3> vertexList = new List<Vector3>();
	public List<int> triangleList =new List<int>();
	public List<Vector2> uvList = new List<Vector2>();
	public List<Color> meshColorList = new List<Color>();
	public List<Vector2> uvList2 = new List<Vector2>();
	public List<Color> meshColorList2 = new List<Color>();

	public int renderQueue = 0;

	/// <summary>
	/// Pushes each quad's edges outward by this many units on every side, so a positive value makes
	/// neighbouring quads overlap.
	/// </summary>
	public float vertexMagicNumber;
	/// <summary>
	/// Pulls each UV edge inward by this many texels, so 0.75 samples from 0.75 pixels inside every
	/// sprite border.
	/// </summary>
	public float uvMagicNumber = 0.75f;
	/// <summary>
	/// Extra offset added to the parent panel's starting render queue in DrawMesh.
	/// </summary>
	[SerializeField] int addNumber;
	/// <summary>
	/// When set, DrawMesh also forces the renderer's sortingOrder to 100.
	/// </summary>
	[SerializeField] bool changeOrder;


	/// <summary>
	/// Write-only: stores the value and applies it to Renderer.material, which is this renderer's
	/// own material instance, so other objects using the same material keep their queue.
	/// </summary>
	public int RenderQueue{
		set{
			renderQueue = value;
			gameObject.GetComponent<Renderer>().material.renderQueue = value;
		}
	}


	/// <summary>
	/// count returns to zero together with the lists, so it keeps matching the number of quads they
	/// hold; the mesh itself keeps its old data until the next DrawMesh.
	/// </summary>
	public void Clear(){
		this.vertexList.Clear();
		this.uvList.Clear();
		this.uvList2.Clear();
		this.triangleList.Clear();
		this.meshColorList.Clear();
		this.meshColorList2.Clear();
		this.count = 0;
	}

	/// <summary>
	/// cols and rows are cell indexes counted from the bottom-left cell of the grid and may be
	/// fractional.
	/// </summary>
	public void AddBackgroundMesh(float cols, float rows,  string spriteName, Color meshColor)
	{	
		float w = width * maxCols / 2;
		float h = height * maxRows / 2;
		float vMagicNumber = vertexMagicNumber;

		// Example: width 70 and maxCols 10 give w 350; cols 2 with vertexMagicNumber 0 yields x
		// from 140-350 = -210 to 210-350 = -140.
		float v_minX = ((width * cols) - w) - vMagicNumber;
		float v_maxX = ((width * (cols + 1)) - w) + vMagicNumber;
		float v_minY = ((height * rows) - h) - vMagicNumber;
		float v_maxY = ((height * (rows + 1)) - h) + vMagicNumber;

		// Corner order is bottom-left, bottom-right, top-left, top-right; the triangle indexes and
		// the UV order below both depend on it.
		vertexList.Add(new Vector3(v_minX, v_minY, 0));
		vertexList.Add(new Vector3(v_maxX, v_minY, 0));
		vertexList.Add(new Vector3(v_minX, v_maxY, 0));
		vertexList.Add(new Vector3(v_maxX, v_maxY, 0));

		// Indexes are taken relative to the new list size so each quad uses its own four vertices:
		// after the third quad the count is 12, giving triangles 8,10,9 and 10,11,9.
		int vertexCount = vertexList.Count;
		triangleList.Add(vertexCount-4);
		triangleList.Add(vertexCount-2);
		triangleList.Add(vertexCount-3);

		triangleList.Add(vertexCount-2);
		triangleList.Add(vertexCount-1);
		triangleList.Add(vertexCount-3);

		UISpriteData sprite = atlas.GetSprite(spriteName);

		// The vertices and triangles above are added in every case; colors and UVs are added only
		// when the atlas finds the sprite.
		if (sprite != null) {
			meshColorList.Add(meshColor);
			meshColorList.Add(meshColor);
			meshColorList.Add(meshColor);
			meshColorList.Add(meshColor);

			// Flips the sprite's y, counted from the texture's top, into bottom-origin UV space:
			// texture height 1024, sprite y 100 and height 70 give 1024-70-100 = 854.
			Rect tempSpriteRect = new Rect(sprite.x, atlas.texture.height - sprite.height - sprite.y, sprite.width, sprite.height);

			float t_width = atlas.texture.width;
			float t_height = atlas.texture.height;

			// Reuses the local so the texel inset, not the vertex growth, applies to the UVs
			// below.
			vMagicNumber = uvMagicNumber;			
			// Example: sprite x 200, width 70, texture width 1024 and inset 0.75 give minU =
			// 200.75/1024 ≈ 0.196 and maxU = 269.25/1024 ≈ 0.263.
			float minX = (tempSpriteRect.x + vMagicNumber) / t_width;  // minU : 0.0 - 1.0f
			float minY = (tempSpriteRect.y + vMagicNumber) / t_height;   // minV : 0.0 - 1.0f
			float maxX = (tempSpriteRect.x + tempSpriteRect.width - vMagicNumber) / t_width;  // maxU : 0.0 - 1.0f
			float maxY = (tempSpriteRect.y + tempSpriteRect.height - vMagicNumber) / t_height;  // maxV : 0.0 - 1.0f
			
			uvList.Add(new Vector2(minX, minY));
			uvList.Add(new Vector2(maxX, minY));
			uvList.Add(new Vector2(minX, maxY));
			uvList.Add(new Vector2(maxX, maxY));
		}
		
		count++;
	}


	/// <summary>
	/// Builds the same quad, colors and UVs as the four-argument overload.
	/// </summary>
	public void AddBackgroundMesh(float cols, float rows,  string spriteName, Color meshColor, int tileNum)
	{	
		float w = width * maxCols / 2;
		float h = height * maxRows / 2;
		float vMagicNumber = vertexMagicNumber;
		
		float v_minX = ((width * cols) - w) - vMagicNumber;
		float v_maxX = ((width * (cols + 1)) - w) + vMagicNumber;
		float v_minY = ((height * rows) - h) - vMagicNumber;
		float v_maxY = ((height * (rows + 1)) - h) + vMagicNumber;
		
		vertexList.Add(new Vector3(v_minX, v_minY, 0));
		vertexList.Add(new Vector3(v_maxX, v_minY, 0));
		vertexList.Add(new Vector3(v_minX, v_maxY, 0));
		vertexList.Add(new Vector3(v_maxX, v_maxY, 0));
		
		int vertexCount = vertexList.Count;
		triangleList.Add(vertexCount-4);
		triangleList.Add(vertexCount-2);
		triangleList.Add(vertexCount-3);
		
		triangleList.Add(vertexCount-2);
		triangleList.Add(vertexCount-1);
		triangleList.Add(vertexCount-3);
		
		UISpriteData sprite = atlas.GetSprite(spriteName);
		
		if (sprite != null) {
			meshColorList.Add(meshColor);
			meshColorList.Add(meshColor);
			meshColorList.Add(meshColor);
			meshColorList.Add(meshColor);
			
			Rect tempSpriteRect = new Rect(sprite.x, atlas.texture.height - sprite.height - sprite.y, sprite.width, sprite.height);
			
			float t_width = atlas.texture.width;
			float t_height = atlas.texture.height;
			
			vMagicNumber = uvMagicNumber;			
			float minX = (tempSpriteRect.x + vMagicNumber) / t_width;  // minU : 0.0 - 1.0f
			float minY = (tempSpriteRect.y + vMagicNumber) / t_height;   // minV : 0.0 - 1.0f
			float maxX = (tempSpriteRect.x + tempSpriteRect.width - vMagicNumber) / t_width;  // maxU : 0.0 - 1.0f
			float maxY = (tempSpriteRect.y + tempSpriteRect.height - vMagicNumber) / t_height;  // maxV : 0.0 - 1.0f
			
			uvList.Add(new Vector2(minX, minY));
			uvList.Add(new Vector2(maxX, minY));
			uvList.Add(new Vector2(minX, maxY));
			uvList.Add(new Vector2(maxX, maxY));
		}
		
		count++;
	}






	/// <summary>
	/// Same quad as the first overload, plus a second sprite whose UVs go to uvList2 with white
	/// colors in meshColorList2; each sprite is looked up and added on its own, so either set can
	/// be absent.
	/// </summary>
	public void AddBackgroundMesh(float cols, float rows,  string spriteName, string spriteName2, Color meshColor)
	{	
		float w = width * maxCols / 2;
		float h = height * maxRows / 2;
		float vMagicNumber = vertexMagicNumber;

		float v_minX = ((width * cols) - w) - vMagicNumber;
		float v_maxX = ((width * (cols + 1)) - w) + vMagicNumber;
		float v_minY = ((height * rows) - h) - vMagicNumber;
		float v_maxY = ((height * (rows + 1)) - h) + vMagicNumber;

		vertexList.Add(new Vector3(v_minX, v_minY, 0));
		vertexList.Add(new Vector3(v_maxX, v_minY, 0));
		vertexList.Add(new Vector3(v_minX, v_maxY, 0));
		vertexList.Add(new Vector3(v_maxX, v_maxY, 0));

		int vertexCount = vertexList.Count;
		triangleList.Add(vertexCount-4);
		triangleList.Add(vertexCount-2);
		triangleList.Add(vertexCount-3);

		triangleList.Add(vertexCount-2);
		triangleList.Add(vertexCount-1);
		triangleList.Add(vertexCount-3);

		UISpriteData sprite = atlas.GetSprite(spriteName);

		if (sprite != null) {
			meshColorList.Add(meshColor);
			meshColorList.Add(meshColor);
			meshColorList.Add(meshColor);
			meshColorList.Add(meshColor);

			Rect tempSpriteRect = new Rect(sprite.x, atlas.texture.height - sprite.height - sprite.y, sprite.width, sprite.height);

			float t_width = atlas.texture.width;
			float t_height = atlas.texture.height;

			vMagicNumber = uvMagicNumber;			
			float minX = (tempSpriteRect.x + vMagicNumber) / t_width;  // minU : 0.0 - 1.0f
			float minY = (tempSpriteRect.y + vMagicNumber) / t_height;   // minV : 0.0 - 1.0f
			float maxX = (tempSpriteRect.x + tempSpriteRect.width - vMagicNumber) / t_width;  // maxU : 0.0 - 1.0f
			float maxY = (tempSpriteRect.y + tempSpriteRect.height - vMagicNumber) / t_height;  // maxV : 0.0 - 1.0f
			
			uvList.Add(new Vector2(minX, minY));
			uvList.Add(new Vector2(maxX, minY));
			uvList.Add(new Vector2(minX, maxY));
			uvList.Add(new Vector2(maxX, maxY));
		}
		
		
		UISpriteData sprite2 = atlas.GetSprite(spriteName2);
		
		if (sprite2 != null) {
			
			meshColorList2.Add(Color.white);
			meshColorList2.Add(Color.white);
			meshColorList2.Add(Color.white);
			meshColorList2.Add(Color.white);
			
			Rect tempSpriteRect = new Rect(sprite2.x, atlas.texture.height - sprite2.height - sprite2.y, sprite2.width, sprite2.height);
			
			float t_width = atlas.texture.width;
			float t_height = atlas.texture.height;
			
			vMagicNumber = uvMagicNumber;			
			float minX = (tempSpriteRect.x + vMagicNumber) / t_width;  // minU : 0.0 - 1.0f
			float minY = (tempSpriteRect.y + vMagicNumber) / t_height;   // minV : 0.0 - 1.0f
			float maxX = (tempSpriteRect.x + tempSpriteRect.width - vMagicNumber) / t_width;  // maxU : 0.0 - 1.0f
			float maxY = (tempSpriteRect.y + tempSpriteRect.height - vMagicNumber) / t_height;  // maxV : 0.0 - 1.0f
			
			uvList2.Add(new Vector2(minX, minY));
			uvList2.Add(new Vector2(maxX, minY));
			uvList2.Add(new Vector2(minX, maxY));
			uvList2.Add(new Vector2(maxX, maxY));
		}

		
		count++;
	}



	/// <summary>
	/// mf.mesh returns this filter's own mesh instance, so rebuilding it does not alter a shared
	/// mesh asset.
	/// </summary>
	public void DrawMesh()
	{
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		Mesh mesh = mf.mesh;
		
		// Clearing first lets the new vertex count differ from the old one; assigning fewer
		// vertices while old triangles still index past them would fail.
		mesh.Clear(false);
		
		Vector3[] vertices = vertexList.ToArray();
		int[] triangles = triangleList.ToArray();
		Vector2[] uv = uvList.ToArray();
		Color[] meshColor = meshColorList.ToArray();
		// Every normal points toward -z, the side the quads face.
		Vector3[] normals = new Vector3[vertexList.Count];
		for (int i=0; i<normals.Length;++i)
		{
			normals[i] = -Vector3.forward;
		}
		mesh.vertices = vertices;
		// Triangles are assigned after vertices because Unity checks each index against the
		// current vertex count.
		mesh.triangles = triangles;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.colors = meshColor;


		// Requires a parent transform; when the parent has no UIPanel, render queue and sorting
		// order stay as they are.
		UIPanel panel = transform.parent.GetComponent<UIPanel>();
		if(panel != null){
			// Places the mesh just above the panel's first queue: startingRenderQueue 3000 and
			// addNumber 2 give 3003.
			RenderQueue = panel.startingRenderQueue + 1 + addNumber;		

			if(changeOrder){
				GetComponent<MeshRenderer>().sortingOrder = 100;
			}
		}
	}
}
