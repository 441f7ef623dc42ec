// Stand-in for NGUI's UIAtlas: a texture and the list of sprites on it, found by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public Texture texture;

    Dictionary<string, UISpriteData> byName;
    int indexedCount = -1;

    public UISpriteData GetSprite(string name)
    {
        if (spriteList == null || string.IsNullOrEmpty(name)) return null;
        if (byName == null || indexedCount != spriteList.Count)
        {
            byName = new Dictionary<string, UISpriteData>();
            foreach (UISpriteData s in spriteList)
            {
                if (s != null && s.name != null && !byName.ContainsKey(s.name)) byName.Add(s.name, s);
            }
            indexedCount = spriteList.Count;
        }
        UISpriteData sprite;
        return byName.TryGetValue(name, out sprite) ? sprite : null;
    }
}
