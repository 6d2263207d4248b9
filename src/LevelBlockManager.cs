/*
 * Streams block groups from the object pool as the camera climbs. Each new group is stacked on top
 * of the previous one, and the lowest group is recycled once it falls out of view. The list runs
 * from bottom (index 0) to top (last). LevelManager must assign levelManager before Update runs,
 * because spawning reads its current block mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelBlockManager : MonoBehaviour
{
    [SerializeField]
    private Transform camFollower;

    [SerializeField]
    private float gameBoardExtendedHeight = 0f;

    private readonly List<BlockGroup> blockGroupList = new List<BlockGroup>();

    public LevelManager levelManager { get; set; }

    void Awake()
    {
        // If no follower is assigned in the inspector, the main camera's transform is tracked
        // instead.
        if (camFollower == null)
        {
            camFollower = Camera.main.transform;
        }
    }

    void OnEnable()
    {
        LevelManager.OnGameDestroy += OnGameDestroy;
    }

    void OnDisable()
    {
        LevelManager.OnGameDestroy -= OnGameDestroy;
    }

    private void OnGameDestroy()
    {
        foreach (var blockGroup in blockGroupList)
        {
            ObjectPoolManager.DestroyPoolObj(blockGroup.gameObject);
        }
    }

    void Update()
    {
        // Adds at most one group per frame while the newest group's top edge is below the camera
        // plus half the extended height. With the camera at y 10 and an extended height of 20,
        // groups keep coming until that edge reaches 20.
        if (blockGroupList.Count == 0 || blockGroupList[blockGroupList.Count - 1].position.y + blockGroupList[blockGroupList.Count - 1].height <
            camFollower.position.y + (gameBoardExtendedHeight / 2f))
        {
            InstantiateLevelTile(levelManager.currentBlockMode);
        }

        if (blockGroupList.Count > 0)
        {
            // Only the oldest group is recycled, once its top edge drops below the camera minus
            // half the extended height (0 in the same example).
            if (blockGroupList[0].position.y + blockGroupList[0].height <
            camFollower.transform.position.y - (gameBoardExtendedHeight / 2f))
            {
                var bg = blockGroupList[0];
                bg.DeActivate();
                blockGroupList.RemoveAt(0);
                ObjectPoolManager.DestroyPoolObj(bg.gameObject);
            }
        }
    }

    void InstantiateLevelTile(BlockMode mode)
    {
        // The first group starts at this manager's own height, and each later one starts at the
        // previous group's top edge, so groups sit edge to edge.
        var prevYPos = transform.position.y;
        if (blockGroupList.Count > 0)
        {
            var lastGroup = blockGroupList[blockGroupList.Count - 1];
            prevYPos = lastGroup.position.y + lastGroup.height;
        }
        var spawnPos = new Vector3(transform.position.x, prevYPos, transform.position.z);
        var obj = (BlockGroupPoolObj)ObjectPoolManager.InstantiatePoolObj(PoolObjType.BLOCK_GROUP, spawnPos, Quaternion.identity);
        blockGroupList.Add(obj.blockGroup);
        // The pool unparents objects when it hands them out, so the group is reparented under this
        // manager here.
        obj.transform.parent = transform;
        obj.blockGroup.SetPosition(spawnPos);
        obj.blockGroup.Activate(mode, LevelManager.instance.currentGameMode);
    }
}
