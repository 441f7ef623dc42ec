// Stand-in for NGUI's UISprite: a widget that names its sprite in an atlas.
public class UISprite : UIWidget
{
    public string spriteName;
}
