using UnityEngine;

/// <summary>
/// The scroll view around a UIReuseGrid. Its panel is sized by ThumbnailManager when it starts.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class UIReuseScrollView : MonoBehaviour
{
    void Start()
    {
        ThumbnailManager thumbnailManager = SceneSingleton<ThumbnailManager>.Instance;
        if (thumbnailManager != null)
            thumbnailManager.SetScrollviewSize(this);
    }

    /// <summary>
    /// Scrolls back to the top of the list.
    /// </summary>
    public void ResetPosition()
    {
        GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }
}
