/*
 * Base class for pooled objects. Inilize caches every IPoolObjEventReciever on the object and its
 * children, and the pool's instantiate and destroy notifications are forwarded to each receiver in
 * list order. The explicit IUnityObj members return the component's own transform and gameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PoolObj : MonoBehaviour
,IPoolObj
{

    protected List<IPoolObjEventReciever> poolObjEventRecievers = new List<IPoolObjEventReciever>();

    public abstract PoolObjType GetPoolObjType();

    public virtual void Inilize()
    {
        // The list is built only here, so receivers added after Inilize are not notified.
        poolObjEventRecievers = new List<IPoolObjEventReciever>(GetComponentsInChildren<IPoolObjEventReciever>());
    }

    public virtual void OnPoolObjInstantiate()
    {
        for (int i = 0; i < poolObjEventRecievers.Count; i++)
        {
            poolObjEventRecievers[i].OnPoolObjInstantiate();
        }
    }

    public virtual void OnPoolObjDestroy()
    {
        for (int i = 0; i < poolObjEventRecievers.Count; i++)
        {
            poolObjEventRecievers[i].OnPoolObjDestroy();
        }
    }

    Transform IUnityObj.transform
    {
        get { return transform; }
    }

    GameObject IUnityObj.gameObject
    {
        get { return gameObject; }
    }
}
