/// <summary>
/// A pooled object whose id selects its own queue within its type.
/// </summary>
public abstract class PoolObjWithId : PoolObj
{
    public int id;
}
