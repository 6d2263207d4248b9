using System;
using MyGame;
using UnityEngine;

/// <summary>
/// Gathers the player's contacts with blocks and rewards and broadcasts them.
/// </summary>
public class GameCollisionHandler : MonoBehaviour
{
    public static GameCollisionHandler instance;

    public static event Action<Block, Collider2D> OnBlockTriggered;
    public static event Action<IReward, Collider2D> OnRewardTriggered;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Listeners hear first; then a pooled burst plays at the block and goes back to the pool once
    /// it has finished.
    /// </summary>
    public void OnBlockCollision(Block block, Collider2D other)
    {
        if (OnBlockTriggered != null) OnBlockTriggered(block, other);
        var partical = (ParticalPoolObject)ObjectPoolManager.InstantiatePoolObj(PoolObjType.EXPOSED_PARTICAL, block.transform.position, Quaternion.identity);
        partical.mParticalSystem.Play();
        LateCall.Create().Call(() => !partical.mParticalSystem.IsAlive(), () => ObjectPoolManager.DestroyPoolObj(partical));
    }

    public void OnRewardCollision(IReward reward, Collider2D other)
    {
        if (OnRewardTriggered != null) OnRewardTriggered(reward, other);
    }
}
