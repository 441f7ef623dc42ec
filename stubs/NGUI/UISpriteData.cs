// Stand-in for NGUI's UISpriteData: a sprite's name and rectangle (pixels, from the atlas texture's top-left).
[System.Serializable]
public class UISpriteData
{
    public string name;
    public int x;
    public int y;
    public int width;
    public int height;
}
