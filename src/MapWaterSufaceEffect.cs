/*
 * Idle water animation with two endless coroutines, both eased by curve, that restart each time
 * the object is enabled. One drifts the object toward a random direction 20 units from its local
 * origin, and the other scales it.
 */
using UnityEngine;
using System.Collections;

public class MapWaterSufaceEffect : MonoBehaviour {

    public AnimationCurve curve;

    TransformBehaviour tb;

    void Awake()
    {
        if (tb == null)
        {
            tb = TransformBehaviour.GetTransformBehaviour(this.gameObject);
        }
    }

    void OnEnable()
    {
        // Stops any earlier loops so that enabling the object again does not run duplicate
        // coroutines.
        this.StopAllCoroutines();

        this.StartCoroutine(WaterMoveCoroutine());
        this.StartCoroutine(WaterScaleCoroutine());
    }

    IEnumerator WaterMoveCoroutine()
    {
        while (true)
        {
            float time = Random.Range(2f, 4f);
            
            Vector3 startPos = Vector3.zero;
            Vector3 targetPos = Vector3.zero;

            targetPos.x = Random.Range(-100, 100);
            targetPos.y = Random.Range(-100, 100);

            // Normalizing and then scaling fixes the distance at 20 whatever the random direction;
            // for example, (30, 40) becomes (12, 16).
            targetPos.Normalize();
            targetPos *= 20f;

            tb.PlayAnimation(tb.moveLocalFunc, new TransformData<Vector3>(startPos, targetPos, time, curve));
            yield return new WaitForSeconds(time);
        }
    }

    IEnumerator WaterScaleCoroutine()
    {
        while (true)
        {
            float time = Random.Range(4f, 6f);
            tb.PlayAnimation(tb.scaleFunc, new TransformData<float>(1.2f, Random.Range(1.2225f, 1.225f), time, curve));
            yield return new WaitForSeconds(time);
        }
    }


}
