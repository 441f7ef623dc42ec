using UnityEngine;

/// <summary>
/// A cell of a UIReuseGrid. The grid calls UpdateData each time it binds the cell to an item.
/// </summary>
public class UIReuseScrollViewCell : MonoBehaviour
{
    public virtual void UpdateData(IReuseCellData CellData)
    {
    }
}

// ItemThumbCellData의 using UILib; 를 위한 네임스페이스
namespace UILib
{
}
