using UnityEngine;

/// <summary>
/// Says that no ad can be shown now; OK closes it.
/// </summary>
public class NoAdPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel descLabel;

    void Start()
    {
        descLabel.text = Localization.Get("no_ad_desc");
    }

    public void OnOkButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        Object.DestroyObject(this.gameObject);
    }
}
