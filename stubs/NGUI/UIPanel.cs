// Stand-in for NGUI's UIPanel: a group of widgets with an alpha, a render queue and a clip rectangle.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int startingRenderQueue = 3000;
    // Clip rectangle: centre x, centre y, width, height, in the panel's space.
    public Vector4 baseClipRegion;
    // How far the clip has been scrolled; UIScrollView.ResetPosition takes it back.
    public Vector2 clipOffset;

    // The screen in UI units: the shorter side is 800 (720x1280 -> 800 x 1422.2).
    public Vector2 GetWindowSize()
    {
        float w = Screen.width, h = Screen.height;
        float scale = 800f / Mathf.Min(w, h);
        return new Vector2(w * scale, h * scale);
    }

    public void SetRect(float x, float y, float w, float h)
    {
        baseClipRegion = new Vector4(x, y, w, h);
    }
}
