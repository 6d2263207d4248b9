/*
 * Pooled Unity objects report their PoolObjType and get create and destroy hooks; listeners share
 * those two hooks.
 */
using UnityEngine;

public interface IPoolObj : IUnityObj {

    void Inilize();
    void OnPoolObjInstantiate();
    void OnPoolObjDestroy();

    PoolObjType GetPoolObjType();

}
public interface IPoolObjEventReciever {
    void OnPoolObjInstantiate();
    void OnPoolObjDestroy();
}
