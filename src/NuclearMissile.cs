/*
 * A Missle that drops vertically. After the base Init aims at a target, it moves to height 95
 * above an offset x and points straight down, then accelerates by half the speed multiplier per
 * second. When shot down it also spawns MissileColliderPrefab under the collider holder. A shield
 * that is not immune passes hull damage on as GotHit, while an immune one receives the damage as
 * HitShield.
 */
using UnityEngine;

public class NuclearMissile : Missle {

	public GameObject MissileColliderPrefab;
	
	void Start()
	{
		Init();
	}
	
	public override void Update ()
	{
		 base.Update();
		 accel += Time.deltaTime*0.5f*speedMultiplier;
	}	
	
	public void SpawnCollider()
	{
	   GameObject tempObj;
	   tempObj = Instantiate(MissileColliderPrefab, transform.position, transform.rotation) as GameObject;
	   tempObj.transform.parent = LevelManager.collidersHolder;
	}
	
	public override void Explode()
	{
	   // Without this check a repeat call would skip base.Explode but still spawn another collider
	   // and count again.
	   if(!alive) return;
	   base.Explode();
	   // The collider is spawned after base.Explode. The nuclear count increases in addition to
	   // the missile count, once a missile.
	   SpawnCollider();

       UserData.nuclearsDestroyed++;
       Debug.Log("Nuclears Destroyed =" + UserData.nuclearsDestroyed);
       PlayerPrefs.SetInt("nuclearsDestroyed", UserData.nuclearsDestroyed);
	}
	
	public override void Init()
	{
		base.Init();
        // A fresh random offset is drawn here, so the drop x differs from the point base.Init
        // aimed at.
        Vector3 tempTransPos = target.position + target.forward * Random.Range(-100, 100) * accuracy;
		transform.position = new Vector3(tempTransPos.x, 95f, 0f);
		transform.eulerAngles = new Vector3(90f, 0f, 0f);
	}
	
	public override void ExplodeOnTarget (Transform other)
	{
		if (alive){
			transform.parent = null;
			
			if(other.tag == "Base")
			{
				other.SendMessage("GotHit", hullDamage, SendMessageOptions.DontRequireReceiver);
			}
			if(other.tag == "Shield")
			{
				Shield shieldscript = other.GetComponent<Shield>();
				if(!shieldscript.immune)
				{
					other.SendMessageUpwards("GotHit", hullDamage, SendMessageOptions.DontRequireReceiver);
				}else{
					other.SendMessageUpwards("HitShield", hullDamage, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			ParticleSystem tempExp;
			tempExp = Instantiate(explosionPrefab, front.position, transform.rotation) as ParticleSystem;
			tempExp.transform.parent = LevelManager.FXHolder;
			ps.playbackSpeed = ps.playbackSpeed*2f;
			ps.Stop();
			ps.transform.parent = null;
			audio.Play();
			Destroy(collider);
			missileModel.renderer.enabled = false;
			Destroy(gameObject, 1.5f);
			alive = false;
			StartCoroutine(levelManager.ShakeCamera(shakePower));
		}
	}
}
