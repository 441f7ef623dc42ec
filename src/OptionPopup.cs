using UnityEngine;

/// <summary>
/// The in-game option popup; the game's timer stands still while it is open.
/// </summary>
public class OptionPopup : MonoBehaviour
{
    public void OnResumeButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        Object.DestroyObject(this.gameObject);
        SceneSingleton<TileManager>.Instance.OnResumeGame();
    }

    public void OnRestartButtonClicked()
    {
        Object.DestroyObject(this.gameObject);
        SceneSingleton<TileManager>.Instance.OnRestartButtonClicked();
    }

    public void OnWorldMapButtonClicked()
    {
        Object.DestroyObject(this.gameObject);
        SceneSingleton<TileManager>.Instance.OnWorldMapButtonClickedOptionButton();
    }
}
