/*
 * Notification popup that plays a sound and destroys itself; closing plays a dog bark, while OK
 * plays the regular button click.
 */
using UnityEngine;

public class EventNotiPopup : MonoBehaviour {

	public void OnCloseButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.Dogbark);

        Object.DestroyObject(this.gameObject);
    }

    public void OnOkButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        Object.DestroyObject(this.gameObject);
    }
}
