/*
 * Child missile whose Init applies the level's speed multiplier and keeps the unscaled speed in
 * originalSpeed.
 */
using UnityEngine;

public class SmallMissle : Missle
{
    void Start()
    {
        Init();
    }

    public override void Init()
    {
        levelManager = Camera.main.GetComponent<LevelManager>();
        originalSpeed = speed;
        SetSpeed(levelManager.speedMultiplier);
        ps = GetComponentInChildren<ParticleSystem>();
    }
}
