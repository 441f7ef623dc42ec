/*
 * Popup shown after a failed game that sends each button to TileManager: back to the world map,
 * restart, or share. f_nationInfoData must be set before the world map button is pressed, since
 * its Name goes with the failure tracking event.
 */
using UnityEngine;

public class FailPopup : MonoBehaviour {

    [SerializeField]
    private GameObject shareButton;

    public NationInfoData f_nationInfoData;
    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnWorldMapButtonClicked()
    {
        Object.DestroyObject(this.gameObject);
        SceneSingleton<EventTrackingManager>.Instance.Event_Game_Fail( f_nationInfoData.Name);
        SceneSingleton<TileManager>.Instance.OnWorldMapButtonClicked();
    }

    public void OnRestartButtonClicked()
    {
        Object.DestroyObject(this.gameObject);
        SceneSingleton<TileManager>.Instance.OnRestartButtonClicked();
    }

    public void OnCancelButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);
        Object.DestroyObject(this.gameObject);        
    }

    public void OnShareButtonClicked()
    {
        // The popup object is passed along and left in place here rather than destroyed.
        SceneSingleton<TileManager>.Instance.OnShareButtonClicked(this.gameObject);
    }
}
