using UnityEngine;

/// <summary>
/// How long an animation runs and how it moves: along a TransformMethod, or along a curve when one
/// is given. Both map a time from 0 to 1 to a share of the way from start to end.
/// </summary>
public class TransformData
{
    public static AnimationCurve linearCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public float time;
    public TransformMethod method = TransformMethod.Linear;
    public AnimationCurve curve;

    public float EvaluateRate(float t)
    {
        if (curve != null)
            return curve.Evaluate(t);

        switch (method)
        {
            case TransformMethod.EaseIn:
                return t * t;
            case TransformMethod.EaseOut:
                return 1f - (1f - t) * (1f - t);
            case TransformMethod.Bounce:
                return Mathf.Sin(t * Mathf.PI);
            default:
                return t;
        }
    }
}

/// <summary>
/// An animation of a float or Vector3 value from start to end over time seconds.
/// </summary>
public class TransformData<T> : TransformData
{
    public T start;
    public T end;

    public TransformData(T start, T end, float time)
    {
        this.start = start;
        this.end = end;
        this.time = time;
    }

    public TransformData(T start, T end, float time, TransformMethod method) : this(start, end, time)
    {
        this.method = method;
    }

    public TransformData(T start, T end, float time, AnimationCurve curve) : this(start, end, time)
    {
        this.curve = curve;
    }

    public T Evaluate(float t)
    {
        float rate = EvaluateRate(t);

        if (start is Vector3)
            return (T)(object)Vector3.LerpUnclamped((Vector3)(object)start, (Vector3)(object)end, rate);

        float from = (float)(object)start;
        float to = (float)(object)end;
        return (T)(object)(from + (to - from) * rate);
    }
}
