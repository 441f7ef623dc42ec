/// <summary>
/// How a shown ad ended; only Finished earns its reward.
/// </summary>
public enum EAdsResult
{
    Finished,
    Skipped,
    Failed,
}
