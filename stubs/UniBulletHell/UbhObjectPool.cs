// Stand-in for UniBulletHell's UbhObjectPool (UBH not available here): keeps released bullets for reuse.
using System.Collections.Generic;
using UnityEngine;

public class UbhObjectPool : MonoBehaviour
{
    static UbhObjectPool _Instance;
    readonly Dictionary<GameObject, List<GameObject>> _Pools = new Dictionary<GameObject, List<GameObject>>();
    readonly HashSet<GameObject> _Owned = new HashSet<GameObject>();
    readonly HashSet<GameObject> _Released = new HashSet<GameObject>();

    public static UbhObjectPool Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameObject("UbhObjectPool").AddComponent<UbhObjectPool>();
            }
            return _Instance;
        }
    }

    public GameObject GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        List<GameObject> list;
        if (!_Pools.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            _Pools[prefab] = list;
        }
        list.RemoveAll(x => x == null);
        var go = list.Find(x => _Released.Contains(x));
        if (go == null)
        {
            go = Instantiate(prefab, position, rotation) as GameObject;
            go.transform.SetParent(transform);
            list.Add(go);
            _Owned.Add(go);
            return go;
        }
        _Released.Remove(go);
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        return go;
    }

    public void ReleaseGameObject(GameObject go, bool deactivate)
    {
        if (go == null || !_Owned.Contains(go) || !_Released.Add(go))
        {
            return;
        }
        if (deactivate)
        {
            go.SetActive(false);
        }
    }
}
