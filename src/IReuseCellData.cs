/// <summary>
/// An item shown by a UIReuseGrid cell; Index is its place in the grid.
/// </summary>
public interface IReuseCellData
{
    int Index { get; set; }
}
