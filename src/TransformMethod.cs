/// <summary>
/// How a TransformData animation moves from its start to its end value.
/// </summary>
public enum TransformMethod
{
    Linear,
    EaseIn,
    EaseOut,
    Bounce,     // 끝 값까지 갔다가 시작 값으로 돌아옴
}
