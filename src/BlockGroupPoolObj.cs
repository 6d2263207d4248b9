/*
 * Pool entry for a block-group layout: it reports the BLOCK_GROUP pool type and exposes the
 * BlockGroup set in its serialized field.
 */
using UnityEngine;

public class BlockGroupPoolObj : PoolObjWithId
{
    [SerializeField] private BlockGroup _blockGroup;

    public BlockGroup blockGroup
    {
        get { return _blockGroup; }
    }

    public override PoolObjType GetPoolObjType()
    {
        return PoolObjType.BLOCK_GROUP;
    }
}
