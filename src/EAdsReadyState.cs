public enum EAdsReadyState
{
    NotReady,
    Ready,
}
