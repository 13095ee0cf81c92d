/*
 * Missile variant that removes its EMP particle object on both explosion paths.
 */
using UnityEngine;

public class ShieldBusterMissile : Missle
{
    public ParticleSystem emp;

    void Start()
    {
        Init();   
    }

    public override void Explode()
    {
        base.Explode();
        Destroy(emp.gameObject);
    }

    public override void ExplodeOnTarget(Transform other)
    {
        base.ExplodeOnTarget(other);
        Destroy(emp.gameObject);
    }
}
