/*
 * Chain-lightning bolt that hunts the nearest missile directly under the Missiles holder. It draws
 * a jagged line to that missile for about 0.35 seconds, then makes it explode and removes itself.
 * With no target it searches every frame and spends its life timer, and it gives up early when the
 * holder is empty. A struck missile is detached from the holder, so other bolts searching the
 * holder no longer pick it.
 */
using UnityEngine;

public class TeslaBolt : MonoBehaviour
{
    private LineRenderer laser;
    private Transform missilesHolder;
    private Transform target;
    private Vector3 lastPoint;
    private Transform[] targets;
    public float life;
    private float health;
    public float range;
    private float laserDuration = 0.35f;
    public GameObject teslaBolt;
    private Vector3 teslaPos;
    private bool boltSpawned;

    private float arcLength = 1f;
    private float arcVariation = 2f;
    private float inaccuracy = 0.5f;

    private LevelManager levelManager;

	void Start ()
    {
        // health counts down only while searching, so life is a budget of search time in seconds.
        health = life;
        levelManager = Camera.main.GetComponent<LevelManager>();

        laser = GetComponent<LineRenderer>();
        missilesHolder = GameObject.Find("Missiles").transform;

        DrawLaser();
	}

    private Vector3 Randomize(Vector3 v3, float amount)
    {
        // Adds up to amount of random offset on each axis, then renormalises. With an inaccuracy
        // of 0.5, the direction bends but keeps unit length.
        v3 += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * amount;
        v3.Normalize();
        return v3;
    }

	void Update ()
    {
        if (!target)
        {
            if (health > 0)
            {
                health -= Time.deltaTime;
                HideLaser();
                if (missilesHolder.childCount > 0)
                {
                    boltSpawned = false;
                    FindTarget();
                }
                else
                {
                    Destroy(this.gameObject);
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            teslaPos = target.transform.position;
            FireLaser();
        }
	}

    void FindTarget()
    {        
        target = null;
        // Collects every transform under the holder, including nested ones and the holder itself.
        // The parent check below keeps only its direct children.
        targets = levelManager.missilesHolder.GetComponentsInChildren<Transform>();
        // range is compared with squared distances, so a range of 400 reaches targets within 20
        // units.
        float nearestDist = range;        

        foreach (Transform enemy in targets)
        {
            if (enemy.transform.parent == missilesHolder)
            {
                // Targets at a height of 10 or lower are skipped.
                if (enemy.transform.position.y > 10)
                {
                    float dist = (enemy.transform.position - transform.position).sqrMagnitude;
                    if (dist < nearestDist)
                    {
                        target = enemy.transform;
                        nearestDist = dist;
                    }
                }
            }
        }
    }

    private void FireLaser()
    {
        // Detaching takes the target out of the holder, so FindTarget calls in other bolts skip
        // it.
        target.transform.parent = null;
        if (laserDuration > 0)
        {
            laserDuration -= Time.deltaTime;
        }
        else
        {
            StopLaser();
        }

        if (!boltSpawned)
        {
            // The spark effect spawns once per target and is parented to it, so it moves with the
            // target.
            GameObject bolt = Instantiate(teslaBolt, teslaPos, teslaBolt.transform.rotation) as GameObject;
            bolt.transform.parent = target;
            boltSpawned = true;
        }

        if (LevelManager.isPaused == false)
            DrawLaser();
    }

    private void DrawLaser()
    {
        if (target)
        {
            lastPoint = laser.transform.position;
            int i = 1;
            laser.SetPosition(0, laser.transform.position);

            // Each step moves 1 to 2 units roughly toward the target and adds a vertex. It stops
            // once the last point is within 0.5 units.
            while (Vector3.Distance(target.transform.position, lastPoint) > 0.5f)
            {
                laser.SetVertexCount(i + 1);
                
                Vector3 dir = (target.transform.position - lastPoint);
                dir.Normalize();
                dir = Randomize(dir, inaccuracy);
                // Random.Range with bounds 2 and 1 gives a step length between 1 and 2.
                dir *= Random.Range(arcLength * arcVariation, arcLength);
                dir += lastPoint;
                laser.SetPosition(i, dir);
                i++;
                lastPoint = dir;
            }
        }
        else
        {
            HideLaser();
        }
    }

    private void StopLaser()
    {
        // Explode is sent once laserDuration has counted down from 0.35 to zero.
        target.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);        
        target = null;
        HideLaser();
        laserDuration = 0.35f;
        Destroy(this.gameObject);
    }

    private void HideLaser()
    {
        // A single vertex at the bolt's own position draws nothing visible.
        laser.SetVertexCount(1);
        laser.SetPosition(0, laser.transform.position);
    }
	
}
