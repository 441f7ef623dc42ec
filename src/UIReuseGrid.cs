using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a list of items with cells copied from cellPrefab, laid out in rows of columnCount.
/// Cells are reused: clearing the items keeps the cells, and the next items are bound to them.
/// </summary>
public class UIReuseGrid : MonoBehaviour
{
    public GameObject cellPrefab;
    public int columnCount = 3;
    public float cellWidth = 250f;
    public float cellHeight = 300f;

    private List<IReuseCellData> itemList = new List<IReuseCellData>();
    private List<UIReuseScrollViewCell> cellList = new List<UIReuseScrollViewCell>();

    /// <summary>
    /// With update false the cell is bound later, by UpdateAllCellData.
    /// </summary>
    public void AddItem(IReuseCellData data, bool update)
    {
        itemList.Add(data);

        if (update)
            UpdateCellData(itemList.Count - 1);
    }

    /// <summary>
    /// Binds every item to a cell, making cells as needed, and hides the cells left over.
    /// </summary>
    public void UpdateAllCellData()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            UpdateCellData(i);
        }

        for (int i = itemList.Count; i < cellList.Count; i++)
        {
            cellList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Binds the item at index to its cell again; an index past the items is ignored.
    /// </summary>
    public void UpdateCellData(int index)
    {
        if (index < 0 || index >= itemList.Count)
            return;

        while (cellList.Count <= index)
        {
            GameObject cellObject = NGUITools.AddChild(gameObject, cellPrefab);
            cellObject.name = "Cell" + cellList.Count;
            cellList.Add(cellObject.GetComponent<UIReuseScrollViewCell>());
        }

        UIReuseScrollViewCell cell = cellList[index];
        cell.gameObject.SetActive(true);
        cell.transform.localPosition = new Vector3((index % columnCount - (columnCount - 1) / 2f) * cellWidth, -(index / columnCount) * cellHeight, 0f);
        cell.UpdateData(itemList[index]);
    }

    /// <summary>
    /// Removes every item and hides the cells; resetPosition also scrolls the list back to its top.
    /// </summary>
    public void ClearItem(bool resetPosition)
    {
        itemList.Clear();

        foreach (UIReuseScrollViewCell cell in cellList)
        {
            cell.gameObject.SetActive(false);
        }

        if (resetPosition)
        {
            UIReuseScrollView scrollView = transform.parent.GetComponent<UIReuseScrollView>();
            if (scrollView != null)
                scrollView.ResetPosition();
        }
    }
}
