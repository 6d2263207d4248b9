/*
 * A pooled particle effect of type EXPOSED_PARTICAL that exposes its ParticleSystem.
 */
using UnityEngine;

public class ParticalPoolObject : PoolObj
{
    [SerializeField]
    private ParticleSystem _mParticleSystem;

    public ParticleSystem mParticalSystem
    {
        get { return _mParticleSystem; }
    }

    public override void Inilize()
    {
        base.Inilize();
        // If no ParticleSystem is assigned, the one on the same object is used.
        if (!_mParticleSystem)
        {
            _mParticleSystem = GetComponent<ParticleSystem>();
        }
    }

    public override PoolObjType GetPoolObjType()
    {
        return PoolObjType.EXPOSED_PARTICAL;
    }
}
