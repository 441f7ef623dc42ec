/*
 * Carries a cell's index, a category string and the nation data it shows, as the data object for a
 * reusable cell.
 */
using UnityEngine;
using UILib;

public class ItemThumbCellData : IReuseCellData
{
    public int m_Index;
    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    public string category;
    public NationInfoData nationInfoData;

    public ItemThumbCellData()
    {
    }

}
