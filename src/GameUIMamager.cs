using UnityEngine;

public class GameUIMamager : MonoBehaviour
{
    #region Variable

    [SerializeField] private UISprite bgSprite;

    #endregion

    #region MonoBehaviour

    // Use this for initialization
    void Start()
    {
        // The background is scaled so its shorter side is 800 units and it keeps the screen's
        // aspect ratio. Example: a 1080x1920 portrait screen gives 800x1422, using integer
        // division.
        if (bgSprite != null)
        {
            if (Screen.height > Screen.width)
            {
                //세로모드
                int width = 800;
                    bgSprite.width = width;
                bgSprite.height = width * Screen.height / Screen.width;
            }
            else
            {
                //가로모드
                int height = 800;
                // The landscape width is computed from 800, not from the padded 802.
                bgSprite.height = height + 2; //상하로 2만큼 여분 둠
                bgSprite.width = height * Screen.width / Screen.height;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion


}
