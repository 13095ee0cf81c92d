/*
 * Missile that picks a random height between 55 and 72. Once it falls below that height it splits
 * into three small missiles and removes itself.
 */
using UnityEngine;

public class SwarmMissle : Missle
{
    public GameObject smallMissilePrefab;

    private Transform missilesHolder;
    private float divisionAlt;

	void Start()
    {
        Init();
        missilesHolder = GameObject.Find("Missiles").transform;
        divisionAlt = Random.Range(55f, 72f);
	}

    public override void Update()
    {
        base.Update();
        if (transform.position.y < divisionAlt)
        {
            SpawnSmallMissiles();
        }
    }

    private void SpawnSmallMissiles()
    {
        // One child pitches 15 degrees up in X, one 15 down, and the third keeps the parent's
        // heading. All three go under the Missiles holder.
        for(int i=0; i<3; i++)
        {
            Vector3 t = transform.eulerAngles;
            if (i == 0) 
            {
                t.x += 15f;
            }
            else if(i == 1)
            {
                t.x -= 15f;
            }

            GameObject smallMissile = Instantiate(smallMissilePrefab, transform.position, Quaternion.Euler(t)) as GameObject;
            smallMissile.transform.parent = missilesHolder;            
        }
        Destroy(gameObject);
    }
}
