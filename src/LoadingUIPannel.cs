using UnityEngine;

public class LoadingUIPannel : SceneSingleton<LoadingUIPannel> {

    public GameObject loadingObject = null;

	// Use this for initialization
	void Start () {
        Hide();
	}

    // Update is called once per frame
    void Update () {
	}

    /// <summary>
    /// Show and Hide do nothing when loadingObject is unassigned.
    /// </summary>
    public void Show()
    {
        if (loadingObject)
        {
            loadingObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (loadingObject)
        {
            loadingObject.SetActive(false);
        }
    }
}
