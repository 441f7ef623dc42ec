/// <summary>
/// What a recorded replay step did to its tile.
/// </summary>
public enum ReplayDataActionType
{
    Open,
    Flag,
}
