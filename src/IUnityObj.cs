/*
 * Lets interfaces expose a Unity component's transform and GameObject.
 */
using UnityEngine;

public interface IUnityObj {
    Transform transform { get; }
    GameObject gameObject { get; }
}
