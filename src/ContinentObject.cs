/*
 * Selectable continent tile on a map screen. SetSelect shows or hides the name label and progress
 * bar. It also starts a coroutine that either fades the area widget in and lifts it 40 units, or
 * fades it out and lowers it back. Start makes the area widget fully transparent, so the
 * unselected look is the initial state.
 */
using UnityEngine;
using System.Collections;

public class ContinentObject : MonoBehaviour
{

    /// <summary>
    /// Serialized continent identifier, exposed read-only through Continent.
    /// </summary>
    [SerializeField]
    private string continentName;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UIProgressBar gameProgress;
    [SerializeField]
    private UILabel progressLabel;

    [SerializeField]
    private UIWidget areaWidget;

    [SerializeField]
    private UITexture areaTexture;


    /// <summary>
    /// 대륙 객체의 선택 상태.
    /// </summary>
    private bool selected = false;

    public string Continent
    {
        get
        {
            return continentName;
        }
    }


    // Use this for initialization
    void Start()
    {
        areaWidget.alpha = 0f;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public UITexture AreaTexture
    {
        get
        {
            return areaTexture;
        }
    }


    public bool IsSelected
    {
        get
        {
            return selected;
        }
    }


    /// <summary>
    /// Each coroutine is started by its string name, so StopCoroutine with the same name can cancel
    /// an earlier run in that direction before restarting it. The coroutine for the opposite
    /// direction is not stopped here.
    /// </summary>
    public void SetSelect(bool selected)
    {
        this.selected = selected;


        if (selected)
        {
            nameLabel.gameObject.SetActive(false);
            gameProgress.gameObject.SetActive(false);

            this.StopCoroutine("SelectAnimationCoroutine");
            this.StartCoroutine("SelectAnimationCoroutine");
        }
        else
        {
            nameLabel.gameObject.SetActive(true);
            gameProgress.gameObject.SetActive(true);

            this.StopCoroutine("UnSelectAnimationCoroutine");
            this.StartCoroutine("UnSelectAnimationCoroutine");
        }
    }


    IEnumerator SelectAnimationCoroutine()
    {
        float animationTime = 0.5f;

        TransformBehaviour tb = TransformBehaviour.GetTransformBehaviour(areaWidget.gameObject);
        tb.PlayAnimation(tb.alphaFunc, new TransformData<float>(0f, 1f, animationTime, TransformMethod.EaseIn));

        // Waits 0.3 seconds (0.5 × 0.6), so the upward move starts while the 0.5-second fade is
        // still running.
        yield return new WaitForSeconds(animationTime * 0.6f);

        tb.PlayAnimation(tb.moveLocalFunc, new TransformData<Vector3>(Vector3.zero, new Vector3(0f, 40, 0), animationTime, TransformMethod.EaseOut));

        yield return null;
    }


    IEnumerator UnSelectAnimationCoroutine()
    {
        float animationTime = 0.5f;

        TransformBehaviour tb = TransformBehaviour.GetTransformBehaviour(areaWidget.gameObject);
        tb.PlayAnimation(tb.alphaFunc, new TransformData<float>(1f, 0f, animationTime, TransformMethod.EaseIn));

        yield return new WaitForSeconds(animationTime * 0.6f);

        // Mirror of the select animation: moves from the raised position back to the widget's
        // local origin.
        tb.PlayAnimation(tb.moveLocalFunc, new TransformData<Vector3>(new Vector3(0f, 40, 0), Vector3.zero, animationTime, TransformMethod.EaseOut));

        yield return null;
    }

}
