using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of prefabs that are put back instead of destroyed: Destroy hides the object, and the next
/// Instantiate of the same prefab shows it again instead of making a new copy.
/// </summary>
public static class GameObjectPool
{
    private static Dictionary<GameObject, Stack<GameObject>> freeObjectDict = new Dictionary<GameObject, Stack<GameObject>>();
    private static Dictionary<GameObject, GameObject> prefabOfCopyDict = new Dictionary<GameObject, GameObject>();

    public static GameObject Instantiate(GameObject prefab)
    {
        Stack<GameObject> freeObjects;
        if (freeObjectDict.TryGetValue(prefab, out freeObjects))
        {
            while (freeObjects.Count > 0)
            {
                GameObject pooled = freeObjects.Pop();
                // 씬이 바뀌면서 파괴된 객체는 버림
                if (pooled != null)
                {
                    pooled.SetActive(true);
                    return pooled;
                }
            }
        }

        GameObject copy = Object.Instantiate(prefab);
        prefabOfCopyDict[copy] = prefab;
        return copy;
    }

    public static T Instantiate<T>(GameObject prefab) where T : Component
    {
        return Instantiate(prefab).GetComponent<T>();
    }

    /// <summary>
    /// Hides the object; a copy made here goes back for the next Instantiate of its prefab.
    /// </summary>
    public static void Destroy(GameObject go)
    {
        if (go == null)
            return;

        go.SetActive(false);

        GameObject prefab;
        if (prefabOfCopyDict.TryGetValue(go, out prefab))
        {
            if (!freeObjectDict.ContainsKey(prefab))
                freeObjectDict.Add(prefab, new Stack<GameObject>());

            if (!freeObjectDict[prefab].Contains(go))
                freeObjectDict[prefab].Push(go);
        }
    }
}
