/*
 * In-game screenshot sharing popup with two modes: camera mode shows the capture button and top
 * UI, and share mode shows the captured image and the share button. The camera button runs
 * ProcessScreenshotCoroutine. It moves the popup out of view, takes a screenshot through
 * NativeShareManager, flashes a white sprite and puts the popup back. It then switches to share
 * mode and polls the saved file until it loads as a preview. OK removes the preview texture and
 * the screenshot file.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class InGameSharePopup : MonoBehaviour
{

    /// <summary>
    /// Path returned by MakeScreenshot; the share button uses it and OK deletes the file.
    /// </summary>
    string lastScreenShotFileName;
    [SerializeField]
    private GameObject popupObject = null;
    [SerializeField]
    private GameObject buttonShare = null;
    [SerializeField]
    private GameObject captureImageObject = null;
    [SerializeField]
    private GameObject buttonCameara = null;
    [SerializeField]
    private GameObject topUIObject = null;
    [SerializeField]
    private UISprite whiteSprite = null;
    [SerializeField]
    private UITexture captureImageTexture = null;
    [SerializeField]
    private UISprite imageFrame = null;
    [SerializeField]
    private UISprite imageLoading = null;


    // Use this for initialization
    void Start()
    {
        ChangeShareMode(false);
       
        int loadingHeight = 600;
        imageLoading.height = loadingHeight;
        // The loading image keeps the screen's aspect ratio at a height of 600. For example, a
        // 1920×1080 screen gives a width of 600×1920/1080 = 1066 with integer division. The frame
        // is 20 larger on each axis.
        imageLoading.width = loadingHeight * Screen.width / Screen.height;
        imageFrame.height = imageLoading.height + 20;
        imageFrame.width = imageLoading.width + 20;

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnOkButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.ButtonClick);

        GameObject.DestroyObject(this.gameObject);
        // LoadScreenshotCoroutine created the preview texture, so it is destroyed here explicitly.
        Destroy(captureImageTexture.mainTexture);

        SceneSingleton<TileManager>.Instance.OnShareCompleteButtonClicked();

        if (!string.IsNullOrEmpty(lastScreenShotFileName) && File.Exists(lastScreenShotFileName))
            File.Delete(lastScreenShotFileName);
    }

    public void OnCameraButtonClicked()
    {
        GameSceneSound.Instance.PlaySound(EGameSceneSound.CameraShutter);

        this.StartCoroutine("ProcessScreenshotCoroutine");
    }

    public void OnSoicalShareButtonClicked()
    {
        string tags = Localization.Get("share_tag");
        if (string.IsNullOrEmpty(tags))
        {
            // Fixed fallback tag, used when the localization entry is missing or empty.
            tags = "#PixelMines";
        }

        string share_body = string.Format("{0}", tags);
        SceneSingleton<NativeShareManager>.Instance.ShareScreenshotShare(lastScreenShotFileName, share_body, string.Empty, includeApplicationInfo: false);
    }

    void ChangeShareMode(bool showShareButton)
    {
        if(showShareButton)
        {
            buttonShare.gameObject.SetActive(true);
            captureImageObject.SetActive(true);
            buttonCameara.gameObject.SetActive(false);
            topUIObject.SetActive(false);
        }
        else
        {
            buttonShare.gameObject.SetActive(false);
            captureImageObject.SetActive(false);
            buttonCameara.gameObject.SetActive(true);
            topUIObject.SetActive(true);
        }
    }


    IEnumerator ProcessScreenshotCoroutine()
    {
        yield return new WaitForEndOfFrame();

        Vector3 orginalPosition = popupObject.transform.localPosition;
        // Moving the popup far above the view keeps it out of the screenshot, and waiting for the
        // end of the frame lets the moved layout render first.
        popupObject.transform.localPosition = new Vector3(0f, 10000f, 0f);

        yield return new WaitForEndOfFrame();

        lastScreenShotFileName = SceneSingleton<NativeShareManager>.Instance.MakeScreenshot();

        TransformBehaviour tb = TransformBehaviour.GetTransformBehaviour(whiteSprite.gameObject);
        tb.ignoreTimeScale = true;
        if (tb != null)
        {
            // Fades the white sprite from opaque to transparent over half a second as a shutter
            // flash.
            tb.PlayAnimation(tb.alphaFunc, new TransformData<float>(1f, 0f, 0.5f));
        }

        yield return new WaitForEndOfFrame();

        popupObject.transform.localPosition = orginalPosition;

        ChangeShareMode(true);

        SceneSingleton<TileManager>.Instance.OnMakeScreenShotCompleteButtonClicked();

        this.StartCoroutine(LoadScreenshotCoroutine());
    }


    IEnumerator LoadScreenshotCoroutine()
    {
        Texture2D captureTexture = null;
        // Reloads the file every 0.2 seconds until it gives a non-square texture, destroying each
        // rejected try. A null result, or equal width and height, counts as not ready yet.
        do
        {
            if (captureTexture != null)
                Destroy(captureTexture);
            captureTexture = Utility.LoadTexture(lastScreenShotFileName);
            yield return new WaitForSeconds(0.2f);
        } while (captureTexture == null || captureTexture.width == captureTexture.height);


        captureImageTexture.mainTexture = captureTexture;

        int previewHeight = 600;


        captureImageTexture.height = previewHeight;
        // The preview width follows the capture's aspect ratio at a height of 600, and the frame
        // is again 20 larger.
        captureImageTexture.width = previewHeight * captureTexture.width / captureTexture.height;
        imageFrame.height = captureImageTexture.height + 20;
        imageFrame.width = captureImageTexture.width + 20;

        yield return null;
    }

}
