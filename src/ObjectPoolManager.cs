/*
 * Keeps reusable instances for each PoolObjType. Prefabs deriving from PoolObjWithId give their
 * type one queue per id (GroupPoolGroup), and all other types share a single queue
 * (SinglePoolGroup). Awake keeps one manager across scene loads. Inilize builds the groups and
 * then prewarms startCount copies from each set. InstantiatePoolObj dequeues an object, creating
 * one if the queue is empty, then positions it, notifies it and activates it. DestroyPoolObj
 * notifies, hides, reparents and requeues the object. Both static entry points go through
 * instance, so this manager must have woken first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
    public static ObjectPoolManager instance;

    /// <summary>
    /// One inspector entry: a prefab and the number of copies to create at startup.
    /// </summary>
    [Serializable]
    public struct PoolObjSet
    {
        public PoolObj poolObjPrefab;
        public int startCount;
        public int maxCount;
    }

    /// <summary>
    /// A single first-in, first-out queue of idle objects for a type without ids.
    /// </summary>
    public class SinglePoolGroup : PoolObjGroup
    {
        public readonly Queue<PoolObj> poolObjList = new Queue<PoolObj>();

        public SinglePoolGroup(PoolObjType poolObjType) : base(poolObjType)
        {
        }

        public override GroupType GetGroupType()
        {
            return GroupType.SINGLE;
        }

        public override void AddPoolObj(PoolObj poolObj)
        {
            poolObjList.Enqueue(poolObj);
        }
    }


    /// <summary>
    /// Idle objects for an id-based type, kept in one queue per id.
    /// </summary>
    public class GroupPoolGroup : PoolObjGroup
    {
        public readonly Dictionary<int, Queue<PoolObj>> idVsPoolObjDict = new Dictionary<int, Queue<PoolObj>>();

        public GroupPoolGroup(PoolObjType poolObjType) : base(poolObjType)
        {
        }

        public override GroupType GetGroupType()
        {
            return GroupType.WITH_SUB_GROUP;
        }

        public override void AddPoolObj(PoolObj poolObj)
        {
            var idObj = poolObj as PoolObjWithId;
            // The comparison with false relies on Unity's object-to-bool conversion, so this
            // throws whenever the object is not a PoolObjWithId.
            if (idObj == false)
                throw new Exception("Only ObjectTypeWith Id can Add to GroupPoolGroup");

            // An id that was not registered at setup gets a queue the first time an object with it
            // is returned.
            if (!idVsPoolObjDict.ContainsKey(idObj.id))
            {
                idVsPoolObjDict.Add(idObj.id, new Queue<PoolObj>());
            }
            idVsPoolObjDict[idObj.id].Enqueue(poolObj);
        }
    }

    public abstract class PoolObjGroup
    {
        private readonly PoolObjType poolObjType;

        public abstract GroupType GetGroupType();

        public abstract void AddPoolObj(PoolObj poolObj);
        
        protected PoolObjGroup(PoolObjType poolObjType)
        {
            this.poolObjType = poolObjType;
        }

        public PoolObjType GetPoolObjType()
        {
            return poolObjType;
        }

        public enum GroupType
        {
            SINGLE,
            WITH_SUB_GROUP
        }
    }

    [SerializeField]
    private List<PoolObjSet> poolObjSets;


    private readonly Dictionary<PoolObjType, PoolObjGroup> typeVsPoolObjDict 
        = new Dictionary<PoolObjType, PoolObjGroup>();

    private bool initialized;

    /// <summary>
    /// The first manager survives scene loads, and any later duplicate destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        Inilize();
    }


    private void Inilize()
    {
        // Runs only once. The flag also lets CreatePoolObject refuse to run before the groups
        // exist.
        if (initialized) return;

        foreach (var set in poolObjSets)
        {
            // Sets of the same type with different ids share one GroupPoolGroup, and each id gets
            // its own queue. Sets that repeat a type are merged rather than duplicated.
            var prefabWithId = set.poolObjPrefab as PoolObjWithId;
            if (prefabWithId != null)
            {
                if (!typeVsPoolObjDict.ContainsKey(set.poolObjPrefab.GetPoolObjType()))
                {
                    typeVsPoolObjDict.Add(set.poolObjPrefab.GetPoolObjType(), new GroupPoolGroup(set.poolObjPrefab.GetPoolObjType()));
                }
                var group = (GroupPoolGroup)typeVsPoolObjDict[set.poolObjPrefab.GetPoolObjType()];
                if (!group.idVsPoolObjDict.ContainsKey(prefabWithId.id))
                {
                    group.idVsPoolObjDict.Add(prefabWithId.id, new Queue<PoolObj>());
                }
            }
            else
            {
                if (!typeVsPoolObjDict.ContainsKey(set.poolObjPrefab.GetPoolObjType()))
                {
                    typeVsPoolObjDict.Add(set.poolObjPrefab.GetPoolObjType(), new SinglePoolGroup(set.poolObjPrefab.GetPoolObjType()));
                }
            }
        }
        initialized = true;
        // Prewarming happens after the flag is set, because CreatePoolObject throws otherwise.
        CreateObjectAtStart();
    }

    public int[] GetAllIdsOfThePoolType(PoolObjType poolObjType)
    {
        // Returns ids only for the BLOCK_GROUP type. Any other type, or a type that was never
        // registered, gives null.
        if (typeVsPoolObjDict.ContainsKey(poolObjType) &&
            typeVsPoolObjDict[poolObjType].GetPoolObjType() == PoolObjType.BLOCK_GROUP)
        {
            return ((GroupPoolGroup)typeVsPoolObjDict[poolObjType]).idVsPoolObjDict.Keys.ToArray();
        }
        return null;
    }

    private void CreateObjectAtStart()
    {
        foreach (var set in poolObjSets)
        {
            CreatePoolObject(set.poolObjPrefab, set.startCount);
        }
    }

    public static void DestroyPoolObj(PoolObj poolObj)
    {
        // Objects whose type has no group are left untouched. Otherwise receivers are told first,
        // then the object is hidden, moved under the pool and queued for reuse.
        var type = poolObj.GetPoolObjType();
        var instancePoolObjDict = instance.typeVsPoolObjDict;
        if (instancePoolObjDict.ContainsKey(type))
        {
            poolObj.OnPoolObjDestroy();
            poolObj.gameObject.SetActive(false);
            poolObj.transform.parent = instance.transform;
            instancePoolObjDict[type].AddPoolObj(poolObj);
        }
    }

    public static void DestroyPoolObj(GameObject gameObject)
    {
        DestroyPoolObj(gameObject.GetComponent<PoolObj>());
    }

    /// <summary>
    /// An id of -1 means any id, so an id-based type picks one of its keys at random; with ids 3
    /// and 7, each has equal odds. Types without ids ignore the id.
    /// </summary>
    public static PoolObj InstantiatePoolObj(PoolObjType type, Vector3 position, Quaternion rotation, int id = -1)
    {
        var instancePoolDict = instance.typeVsPoolObjDict;

        if (instancePoolDict.ContainsKey(type))
        {
            PoolObj returnObj;
            if (instancePoolDict[type].GetGroupType() == PoolObjGroup.GroupType.WITH_SUB_GROUP)
            {
                var group = (GroupPoolGroup)instancePoolDict[type];
                int spawnObjId;
                if (id == -1)
                {
                    var keys = new List<int>(group.idVsPoolObjDict.Keys);
                    spawnObjId = keys[UnityEngine.Random.Range(0, keys.Count)];
                }
                else
                {
                    spawnObjId = id;
                }
                var singlepool = group.idVsPoolObjDict[spawnObjId];

                // An empty queue first gets one new copy of the matching prefab, so the dequeue
                // that follows has an object to return.
                if (singlepool.Count == 0)
                {
                    instance.CreatePoolObject(instance.GetPoolPrefab(type, spawnObjId));
                }
                returnObj = singlepool.Dequeue();
                
            }
            else
            {
                var singlepool = (SinglePoolGroup)instancePoolDict[type];
                if (singlepool.poolObjList.Count == 0)
                {
                    instance.CreatePoolObject(instance.GetPoolPrefab(type));
                }
                returnObj = singlepool.poolObjList.Dequeue();
            }
            instance.MakeItReadyAsInstantiate(returnObj, position, rotation);
            return returnObj;
        }
        // A type that was never registered in Inilize throws.
        throw new Exception("PoolType not Found:" + type);
    }

    private void MakeItReadyAsInstantiate(PoolObj poolObj, Vector3 position, Quaternion rotation)
    {
        // Unparenting takes the object out of the pool's hierarchy. Receivers are notified before
        // the object is activated.
        poolObj.transform.parent = null;
        poolObj.transform.position = position;
        poolObj.transform.rotation = rotation;
        poolObj.OnPoolObjInstantiate();
        poolObj.gameObject.SetActive(true);
    }

    private PoolObj GetPoolPrefab(PoolObjType type, int id = -1)
    {
        PoolObj poolObjectPrefab;
        // Without an id, the first set of that type is used. With an id, the sets of that type are
        // searched for a PoolObjWithId prefab carrying that id.
        if (id == -1)
        {
            var setIndex = poolObjSets.FindIndex(obj => obj.poolObjPrefab.GetPoolObjType() == type);
            poolObjectPrefab = poolObjSets[setIndex].poolObjPrefab;
        }
        else
        {
            var sets = poolObjSets.FindAll(obj => obj.poolObjPrefab.GetPoolObjType() == type);
            var setIndex = sets.FindIndex(obj =>
            {
                var idObj = obj.poolObjPrefab as PoolObjWithId;
                if (idObj != null)
                {
                    return idObj.id == id;
                }
                return false;
            });
            poolObjectPrefab = sets[setIndex].poolObjPrefab;
        }
        return poolObjectPrefab;
    }


    /// <summary>
    /// Each copy is parented under the pool and has Inilize called so it collects its receivers. It
    /// is then hidden and queued under the prefab's type.
    /// </summary>
    private void CreatePoolObject(PoolObj poolObj, int count = 1)
    {
        if (!initialized)
        {
            throw new Exception("Object Pool Initialized before create Pool Object");
        }
        for (int i = 0; i < count; i++)
        {
            var obj = Instantiate(poolObj);
            obj.transform.parent = transform;      
            obj.Inilize();
            obj.gameObject.SetActive(false);
            if (!typeVsPoolObjDict.ContainsKey(poolObj.GetPoolObjType()))
            {
                throw new Exception("This Type not Initialized");
            }
            typeVsPoolObjDict[poolObj.GetPoolObjType()].AddPoolObj(obj);
        }
    }



}
