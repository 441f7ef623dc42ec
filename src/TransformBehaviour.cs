using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs value animations on its object, each as a coroutine, several at once. The *Func methods
/// are the setters an animation drives: the widget's or panel's alpha, the local position, and a
/// uniform local scale. StopAllCoroutines stops every animation running here.
/// </summary>
public class TransformBehaviour : MonoBehaviour
{
    public bool ignoreTimeScale = false;

    public static TransformBehaviour GetTransformBehaviour(GameObject go)
    {
        TransformBehaviour tb = go.GetComponent<TransformBehaviour>();
        if (tb == null)
        {
            tb = go.AddComponent<TransformBehaviour>();
        }
        return tb;
    }

    public void alphaFunc(float alpha)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = alpha;
            return;
        }

        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = alpha;
        }
    }

    public void moveLocalFunc(Vector3 position)
    {
        transform.localPosition = position;
    }

    public void scaleFunc(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void PlayAnimation<T>(Action<T> func, TransformData<T> data)
    {
        StartCoroutine(AnimationCoroutine(func, data));
    }

    /// <summary>
    /// Sets the start value at once, then a value each frame, and the end value at the end.
    /// </summary>
    IEnumerator AnimationCoroutine<T>(Action<T> func, TransformData<T> data)
    {
        float accumTime = 0f;
        func(data.Evaluate(0f));

        while (accumTime < data.time)
        {
            yield return null;

            accumTime += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            func(data.Evaluate(Mathf.Clamp01(accumTime / data.time)));
        }

        func(data.Evaluate(1f));
    }
}
