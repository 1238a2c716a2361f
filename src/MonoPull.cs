using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of objects by key, made from the prefabs set on it. Pop hands out an idle object of that
/// key, or a new copy of its prefab; Return deactivates the object and keeps it for the next Pop.
/// </summary>
public class MonoPull : MonoBehaviour {
  [SerializeField] private PullPrefab[] prefabs;

  private Dictionary<string, GameObject> prefabByKey;
  private Dictionary<string, Stack<GameObject>> idle;

  public void Init() {
    prefabByKey = new Dictionary<string, GameObject>();
    idle = new Dictionary<string, Stack<GameObject>>();
    foreach (var entry in prefabs) {
      prefabByKey.Add(entry.key, entry.prefab);
      idle.Add(entry.key, new Stack<GameObject>());
    }
  }

  public GameObject Pop(string key) {
    Stack<GameObject> stack = idle[key];
    GameObject obj = stack.Count > 0 ? stack.Pop() : Instantiate(prefabByKey[key]) as GameObject;
    // A copy of a prefab kept inactive comes out inactive too, so both paths are switched on here.
    obj.SetActive(true);
    return obj;
  }

  public void Return(GameObject obj, string key) {
    obj.SetActive(false);
    idle[key].Push(obj);
  }
}

[System.Serializable]
public class PullPrefab {
  public string key;
  public GameObject prefab;
}
