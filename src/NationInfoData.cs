using System;

/// <summary>
/// One row of CSV/NationInfoData. MapType 1 is a list map, 2 a daily map and 0 a world map; Price
/// is in stars, 0 for a free map. Mine is not in the CSV: GameManager sets it from Tile and Grade.
/// </summary>
[Serializable]
public class NationInfoData
{
    public int Index;
    public string Name;
    public int MapType;
    public int Price;
    public int Grade;
    public int Tile;
    public bool Best;
    public string DateStr;
    public int Mine;

    /// <summary>
    /// Year, Month and Day are the parts of DateStr ("yyyy-MM-dd"), 0 when it has none.
    /// </summary>
    public int Year
    {
        get { return GetDatePart(0); }
    }

    public int Month
    {
        get { return GetDatePart(1); }
    }

    public int Day
    {
        get { return GetDatePart(2); }
    }

    int GetDatePart(int index)
    {
        if (string.IsNullOrEmpty(DateStr))
            return 0;

        string[] parts = DateStr.Split('-');
        int value = 0;
        if (index < parts.Length)
            int.TryParse(parts[index], out value);
        return value;
    }
}
