using System.Collections;
using UnityEngine;

/// <summary>
/// The screen in UI units (its shorter side is 800) and the main camera's zoom animation.
/// </summary>
public class CameraEffectController : MonoBehaviour
{
    const float UI_SHORT_SIDE = 800f;

    private Coroutine zoomCoroutine;

    public float width
    {
        get
        {
            if (Screen.width > Screen.height)
                return UI_SHORT_SIDE * Screen.width / Screen.height;
            return UI_SHORT_SIDE;
        }
    }

    public float height
    {
        get
        {
            if (Screen.height > Screen.width)
                return UI_SHORT_SIDE * Screen.height / Screen.width;
            return UI_SHORT_SIDE;
        }
    }

    /// <summary>
    /// Moves Camera.main.orthographicSize to size over time seconds; a new call replaces a running one.
    /// </summary>
    public void ZoomOutTarget(float size, float time)
    {
        if (zoomCoroutine != null)
            StopCoroutine(zoomCoroutine);

        zoomCoroutine = StartCoroutine(ZoomCoroutine(size, time));
    }

    IEnumerator ZoomCoroutine(float size, float time)
    {
        float startSize = Camera.main.orthographicSize;
        float accumTime = 0f;

        while (accumTime < time)
        {
            yield return null;

            accumTime += Time.deltaTime;
            Camera.main.orthographicSize = Mathf.Lerp(startSize, size, accumTime / time);
        }

        Camera.main.orthographicSize = size;
        zoomCoroutine = null;
    }
}
