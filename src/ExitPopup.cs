/*
 * Exit confirmation popup: both buttons play a click and destroy the popup, and only the exit
 * button then calls Application.Quit.
 */
using UnityEngine;

public class ExitPopup : MonoBehaviour {
    public ExitPopup()
    {
    }
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnExitButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        // Application.Quit does nothing in the Unity editor, so there only the popup disappears.
        GameObject.DestroyObject(this.gameObject);
        Application.Quit();
    }

    public void OnCancelButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        GameObject.DestroyObject(this.gameObject);
    }
}
