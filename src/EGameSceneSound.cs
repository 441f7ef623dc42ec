/// <summary>
/// Sound effect keys; each SFXClip in GameSceneSound's clip list is named after one of these.
/// </summary>
public enum EGameSceneSound
{
    ButtonClick,
    BlockClick,
    Flag,
    Explosion,
    TaDa,
    CameraShutter,
    Dogbark,
}
