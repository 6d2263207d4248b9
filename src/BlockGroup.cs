using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One layout of blocks with reward points; each activation gives the blocks new values and takes
/// rewards from the pool, and each deactivation gives the rewards back.
/// </summary>
public class BlockGroup : MonoBehaviour, ICycleTile, IPoolObjEventReciever
{
    [SerializeField] private float _height;
    [SerializeField] private Block[] blocks;
    [SerializeField] private Transform[] rewardPoints;

    private readonly List<PoolObj> rewards = new List<PoolObj>();

    public float height
    {
        get { return _height; }
    }

    public Vector2 position
    {
        get { return transform.position; }
    }

    public void SetPosition(Vector2 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    /// <summary>
    /// Values are -5 to 5 without 0 in NORMAL mode, 1 to 5 in PLUS and -5 to -1 in MINUS. DIE
    /// rewards appear only in the NORMAL game mode.
    /// </summary>
    public void Activate(BlockMode blockMode, GameMode gameMode)
    {
        foreach (var block in blocks)
        {
            block.used = false;
            switch (blockMode)
            {
                case BlockMode.PLUS:
                    block.value = Random.Range(1, 6);
                    break;
                case BlockMode.MINUS:
                    block.value = Random.Range(-5, 0);
                    break;
                default:
                    block.value = Random.Range(1, 6) * (Random.Range(0, 2) == 0 ? 1 : -1);
                    break;
            }
        }
        var rewardTypes = gameMode == GameMode.NORMAL
            ? new[] { PoolObjType.REWARD_PLUS, PoolObjType.REWARD_MINUS, PoolObjType.REWARD_DIE }
            : new[] { PoolObjType.REWARD_PLUS, PoolObjType.REWARD_MINUS };
        foreach (var point in rewardPoints)
        {
            var reward = ObjectPoolManager.InstantiatePoolObj(rewardTypes[Random.Range(0, rewardTypes.Length)], point.position, Quaternion.identity);
            reward.transform.parent = point;
            rewards.Add(reward);
        }
    }

    public void DeActivate()
    {
        ReturnRewards();
    }

    public void OnPoolObjInstantiate()
    {
    }

    public void OnPoolObjDestroy()
    {
        ReturnRewards();
    }

    private void ReturnRewards()
    {
        foreach (var reward in rewards)
        {
            ObjectPoolManager.DestroyPoolObj(reward);
        }
        rewards.Clear();
    }
}
