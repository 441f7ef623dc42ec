// Stand-in for NGUI's UIWidget: a rectangle of the UI with a size and a colour; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    // x, y: the rectangle's bottom-left corner in the parent's space; the widget's pivot is its centre.
    public void SetRect(float x, float y, float w, float h)
    {
        width = Mathf.RoundToInt(w);
        height = Mathf.RoundToInt(h);
        transform.localPosition = new Vector3(x + w * 0.5f, y + h * 0.5f, transform.localPosition.z);
    }
}
