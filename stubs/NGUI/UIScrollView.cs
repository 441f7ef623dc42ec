// Stand-in for NGUI's UIScrollView: nothing drags it here; ResetPosition takes its panel's scroll back to the start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null) return;
        // Scrolling moves the panel by d and its clip offset by -d; undo both.
        transform.localPosition += new Vector3(panel.clipOffset.x, panel.clipOffset.y, 0f);
        panel.clipOffset = Vector2.zero;
    }
}
