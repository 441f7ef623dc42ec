using UnityEngine;

/// <summary>
/// Shown when a map is cleared: the map's name, the clear time as the game's timer shows it and
/// the grade that time earns.
/// </summary>
public class SuccessPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel nationNameLabel;
    [SerializeField]
    private UILabel timeLabel;
    [SerializeField]
    private UILabel gradeLabel;

    public void SetData(NationInfoData nationInfoData, RawMapData rawMapData, double time)
    {
        nationNameLabel.text = nationInfoData.Name;

        int ms = (int)(time % 1.0 * 1000.0);
        int s = (int)time % 60;
        int m = (int)time / 60;
        timeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D3}", m, s, ms);

        gradeLabel.text = rawMapData.CalcWinGrade((int)time).ToString();
    }

    public void OnWorldMapButtonClicked()
    {
        Object.DestroyObject(this.gameObject);
        SceneSingleton<TileManager>.Instance.OnWorldMapButtonClicked();
    }

    public void OnShareButtonClicked()
    {
        SceneSingleton<TileManager>.Instance.OnShareButtonClicked(this.gameObject);
    }
}
