using UnityEngine;

public class FullWidthSprite : MonoBehaviour {

    private UISprite sprite;

    public int  offsetWidth = 0;
	// Use this for initialization
	void Start () {
        sprite = this.gameObject.GetComponent<UISprite>();

        if(sprite)
        {
            int referenceHeight = 800;

            // Scales a reference height of 800 by the screen aspect, e.g. a 1600x900 screen gives
            // 800*1600/900 = 1422 minus offsetWidth, divided by the local x scale.
            sprite.width = (int)((referenceHeight * Screen.width / Screen.height - offsetWidth)/ sprite.transform.localScale.x);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
