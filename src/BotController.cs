/*
 * Keeps a pooled population of traffic cars around the player. Initialize starts a coroutine that
 * wakes every respawn_cd seconds. Each tick it returns cars that are past the destroy radius, or
 * stuck nose to nose with another car, and spawns at most one new car while fewer than max_objects
 * are out. To spawn, it picks a random point in a ring around the player, casts a ray down to the
 * ground, and uses the ground's layer to choose a BotSet whose pool keys supply the car.
 * GetRndSpawnPosition stores that set in currentBotSet, so GetRndObject must run after it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class BotController : MonoBehaviour, IManager {
  /// <summary>
  /// Height above the player from which spawn rays are cast downward. With the 1500 ray length, the
  /// search covers 1000 units above the player to 500 below.
  /// </summary>
  private const float _aux_height = 1000;

  public GameObject[] nodes;
  public float max_spawn_radius;
  public float min_spawn_radius;
  /// <summary>
  /// Compared against squared distance, so a value of 10000 recycles cars farther than 100 units
  /// away.
  /// </summary>
  public float destroy_radius_sqr;
  public int max_objects;
  public float respawn_cd;
  public LayerMask layer_mask;
  public BotSet[] setOfBot;

  public MonoPull pull;

  private List<NPCNode> objects_spawned;
  /// <summary>
  /// Holds every node ever created, including those whose objects sit in the pool. A reused object
  /// gets its old node back, so its event handlers are not added twice.
  /// </summary>
  private List<NPCNode> all_inited_npc;
  public Transform player;

  // CurrentSet for current spawn position
  private BotSet currentBotSet;
  // Keyed by layer
  private Dictionary<int, BotSet> botSetDictionary;

  public event Action<CarAI> OnDeath;
  public event Action<CarAI> OnInit;
  public event Action<CarAI> OnSpawn;
  public event Action<CarAI> OnEated;

  public class NPCNode {
    public GameObject obj;
    public string pull_key;
    public bool inited = false;

    public CarAI npc;

    public NPCNode(GameObject obj, string pull_key) {
      this.obj = obj;
      this.pull_key = pull_key;

      npc = obj.GetComponent<CarAI>();
    }

    public Vector3 position {
      get { return obj.transform.position; }
    }

    public CarAI NPC {
      get { return npc; }
    }
  }

  
  public void Initialize() {
    pull.Init();
    nodes = GameObject.FindGameObjectsWithTag("Node");
    objects_spawned = new List<NPCNode>();
    all_inited_npc = new List<NPCNode>();
    player = Managers.Player.player.transform;
    // The coroutine yields before it touches any set, so the dictionary filled on the next line
    // exists before the first Spawn.
    StartCoroutine("cr_SpawnCD");

    FillSetOfBotDictionary();
  }

  private void FillSetOfBotDictionary() {
    botSetDictionary = new Dictionary<int, BotSet>();
    foreach (var set in setOfBot) {
      // Dictionary.Add throws on a duplicate key, so two sets whose objects share a layer make
      // initialization fail.
      botSetDictionary.Add(set.objectWithAllowedLayer.layer, set);
    }
  }
  
  public List<CarAI> GetSpawnedObjects() {
    // Returns a new list on each call; changing it does not change the spawned set.
    return objects_spawned.Select(i => i.NPC).ToList();
  }
  
  IEnumerator cr_SpawnCD() {
    var wfs = new WaitForSeconds(respawn_cd);
    while (true) {
      yield return wfs;

      for (int i = 0; i < objects_spawned.Count; ++i) {
        if ((objects_spawned[i].position - player.position).sqrMagnitude > destroy_radius_sqr && !objects_spawned[i].NPC.dontDestroy) {
          ReturnInPull(objects_spawned[i]);
          // Removal shifts later items down one slot, so i is decremented to revisit the item that
          // moved into this index.
          --i;
          continue;
        }

        RaycastHit hit;
        RaycastHit hitBack;

        // A stopped car whose forward ray hits a traffic car, and whose hit car's own forward ray
        // hits it back, is taken as a head-on standoff. This car is recycled to break it.
        if (objects_spawned[i].npc.speed == 0 && objects_spawned[i].npc.gameObject.activeSelf
            && Physics.Raycast(objects_spawned[i].npc.transform.position, objects_spawned[i].npc.transform.forward, out hit, 20f)) {
          if (hit.collider.CompareTag("TrafficCar")) {
            if (Physics.Raycast(hit.collider.transform.position, hit.collider.transform.forward, out hitBack, 20f)
                && hitBack.collider.gameObject == objects_spawned[i].obj)
            {
              ReturnInPull(objects_spawned[i]);
              --i;
            }
          }
        }
      }
      // Spawns one car per tick at most, so refilling from empty to max_objects takes max_objects
      // ticks.
      if (objects_spawned.Count < max_objects) {
        Spawn();
      }
    }
  }

  private void ReturnInPull(NPCNode node) {
    
	// The flag is cleared so the pooled object does not carry it into its next spawn.
	node.npc.playerCloseToCar = false;
    pull.Return(node.obj, node.pull_key);
    objects_spawned.Remove(node);
  }
  
  void Spawn() {
    bool error = false;
    Vector3 position = GetRndSpawnPosition(out error);

    // If no valid ground was found within the sample budget, nothing is spawned this tick.
    if (error) return;

    string pull_key = GetRndObject();

    GameObject npc = pull.Pop(pull_key);
    npc.transform.position = position;
    CarAI controller = npc.GetComponent<CarAI>();

    // A miss means this pooled object has never been seen. It is then wrapped, named, subscribed
    // and announced through OnInit once; for example, the fourth object created gets the suffix "
    // 3".
    var node = all_inited_npc.Find(x => x.obj == npc);
    if (node == null) {
      node = new NPCNode(npc, pull_key);
      node.npc.name += " " + all_inited_npc.Count.ToString();
      all_inited_npc.Add(node);

      controller.OnDestroy += OnNPCDestroy;
      controller.OnDetached += OnNPCDie;
      controller.OnAttached += OnNPCEaten;
      node.inited = true;

      if (OnInit != null) {
        OnInit(controller);
      }
    }

    objects_spawned.Add(node);
    // Init and OnSpawn run on every spawn, whether the object is new or reused.
    controller.Init();
    if (OnSpawn != null) {
      OnSpawn(controller);
    }
  }

  public void OnNPCEaten(CarAI sender) {
    // Only spawned cars are handled; a car already back in the pool is ignored and OnEated does
    // not fire.
    var node = objects_spawned.Find(x => x.obj == sender.gameObject);
    if (node == null) return;

    ReturnInPull(node);

    if (OnEated != null) {
      OnEated(node.NPC);
    }
  }

  private void OnNPCDestroy(CarAI sender) {
    var node = objects_spawned.Find (x => x.NPC == sender);
    if (node == null) return;

    ReturnInPull (node);
  }

  /// <summary>
  /// Only forwards the event; the car stays in the spawned list.
  /// </summary>
  public void OnNPCDie(CarAI sender) {
    if (OnDeath != null) {
      OnDeath (sender);
    }
  }

  
  void Clear() {
    // Returns each object first and empties the list afterwards, so indexes stay valid during the
    // loop.
    for (int i = 0; i < objects_spawned.Count; ++i) {
      pull.Return(objects_spawned[i].obj, objects_spawned[i].pull_key);
    }
    objects_spawned.Clear();
  }

  Vector3 GetRndSpawnPosition(out bool error) {
    error = false;

    Vector2 spawnCircle = new Vector2();
    bool insideMinCircle = false;
    bool allowedFloor = false;
    RaycastHit hit = new RaycastHit();

    // Total sample budget for the search. Every outer pass resets insideMinCircle, so each ground
    // test re-enters the inner loop and spends at least one of these 100 draws.
    int num_iter = 100;
    while (!allowedFloor) {
      while(!insideMinCircle) {
        spawnCircle = UnityEngine.Random.insideUnitCircle * max_spawn_radius;
        // Rejects points inside the minimum radius by comparing squared lengths. With a minimum of
        // 20, a draw of (10, 10) gives 200 < 400 and is redrawn.
        insideMinCircle = (spawnCircle.x * spawnCircle.x + spawnCircle.y * spawnCircle.y) > (min_spawn_radius * min_spawn_radius);
        --num_iter;
        if (num_iter <= 0) {
          error = true;
          print("Err");
          return Vector3.zero;
        }
      }

      Vector3 originRay = new Vector3(spawnCircle.x, _aux_height, spawnCircle.y) + player.position;
      Vector3 directionRay = -Vector3.up;
      float rayDistance = 1500;

      Ray ray = new Ray(origin: originRay, direction: directionRay);

      // On a miss, hit keeps a null collider, which AllowedSetOfBots treats as not allowed.
      Physics.Raycast(ray, out hit, rayDistance, layer_mask);

      Debug.Log(hit.collider);
      Debug.DrawRay(originRay, (-Vector3.up) * rayDistance, Color.magenta, 1);
      allowedFloor = AllowedSetOfBots(hit);

      // Need to regenerate position
      insideMinCircle = false;

    }
	// The returned point lies on the ground surface the ray hit, not at the player's height.
	return hit.point;
  }

  bool AllowedSetOfBots(RaycastHit hit) {
    if (hit.collider == null) {
      return false;
    }

    // Matches the hit layer against each set's objectWithAllowedLayer; the first match becomes
    // currentBotSet for GetRndObject.
    foreach (var key in botSetDictionary.Values) {
      if (hit.collider.gameObject.layer == key.objectWithAllowedLayer.layer) {
        currentBotSet = botSetDictionary[key.objectWithAllowedLayer.layer];
        return true;
      }
    }
    // Current hit not allowed
    return false;
  }

  string GetRndObject() {
	// Random.Range with int arguments excludes the maximum, so every key can be picked. An empty
	// keys array throws.
	return currentBotSet.keys[UnityEngine.Random.Range (0, currentBotSet.keys.Length)];
  }
}

[System.Serializable]
public class BotSet {
  public GameObject objectWithAllowedLayer;
  public string[] keys;
  public int density;
}
