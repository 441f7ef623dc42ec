// Stand-in for NGUI's TweenScale: while enabled, pulses localScale between from and to (ping-pong on unscaled time).
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one * 1.1f;
    public float duration = 0.5f;

    float startTime;

    void OnEnable()
    {
        startTime = Time.unscaledTime;
    }

    void Update()
    {
        float t = duration > 0f ? (Time.unscaledTime - startTime) / duration : 1f;
        t %= 2f;
        if (t > 1f) t = 2f - t;
        transform.localScale = Vector3.LerpUnclamped(from, to, t);
    }
}
