using UnityEngine;

public class AlertMessagePopup : MonoBehaviour {
    [SerializeField]
    private UILabel labelDesc;

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }

    /// <summary>
    /// Sets the message shown in the alert label.
    /// </summary>
    public void SetDescription(string desc)
    {
        labelDesc.text = desc;
    }

    public void OnOkButtonClicked()
    {
        Object.DestroyObject(this.gameObject);
    }
}
