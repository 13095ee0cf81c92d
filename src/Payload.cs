/*
 * Supply crate that falls on a parachute, swaps it for a cloth chute on landing and, once
 * collected, applies one bonus to the LevelManager on the main camera. Init takes a string key
 * that picks the crate texture. ActivateBonus uses the same key to choose the effect and the popup
 * text, so both switches must use matching keys. GetBonus is the pickup path: it plays the sound,
 * spawns the effect, calls ActivateBonus and removes the crate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Payload : MonoBehaviour
{    
    public Transform crateMesh;
    public Transform parachute;
    public Transform clothParachute;
    public ParticleSystem bonusExplosion;
    /// <summary>
    /// Other crates read this: a crate landing on a grounded crate counts as grounded itself.
    /// </summary>
    public bool touchedGround = false;
    private LevelManager levelManager;
    public GUIText bonusPopPrefab;

    public Texture textureCoin;
    public Texture textureSlow;
    public Texture textureAmmo;
    public Texture textureShield;
    public Texture textureHealth;
    public Texture textureFlak;
    public Texture textureFreeze;
    public Texture textureUnlimitedAmmo;
    public Texture textureUnlimitedShield;
    public Texture textureInstantShot;
    public Texture textureTesla;
    public Texture textureNuke;

    public AudioClip soundPickup;

    private string type;
    private Payload otherPayload;

	void Start ()
    {
        // The cached manager is what ActivateBonus calls into.
        levelManager = Camera.main.GetComponent<LevelManager>();
	}

    void Update ()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first landing swaps the parachutes, and later collisions are ignored.
        if (!touchedGround)
        {
            // Anything not tagged Bonus counts as ground.
            if (collision.transform.tag != "Bonus")
            {
                parachute.gameObject.SetActive(false);
                Destroy(parachute.gameObject);
                clothParachute.gameObject.SetActive(true);
                // Detached so the cloth chute stays where it landed, then removed after 4 seconds.
                clothParachute.transform.parent = null;
                Destroy(clothParachute.gameObject, 4f);
                touchedGround = true;
            }
            else
            {
                // Another Bonus counts as ground only if it has already landed, so crates touching
                // in mid-air keep their parachutes. This expects a Payload on the Bonus object.
                otherPayload = collision.transform.GetComponent<Payload>();
                if (otherPayload.touchedGround)
                {
                    parachute.gameObject.SetActive(false);
                    Destroy(parachute.gameObject);
                    clothParachute.gameObject.SetActive(true);
                    clothParachute.transform.parent = null;
                    Destroy(clothParachute.gameObject, 4f);
                    touchedGround = true;
                }
            }
        }
    }

    /// <summary>
    /// An unknown key is stored but leaves the crate texture unchanged.
    /// </summary>
    public void Init(string _t)
    {
        type = _t;
        switch(type)
        {
            case "ammo": crateMesh.renderer.material.mainTexture = textureAmmo; 
            break;
            case "coin": crateMesh.renderer.material.mainTexture = textureCoin;
            break;
            case "slow": crateMesh.renderer.material.mainTexture = textureSlow;
            break;
            case "shield": crateMesh.renderer.material.mainTexture = textureShield;
            break;
            case "health": crateMesh.renderer.material.mainTexture = textureHealth;
            break;
            case "flak": crateMesh.renderer.material.mainTexture = textureFlak;
            break;
            case "freeze": crateMesh.renderer.material.mainTexture = textureFreeze;
            break;
            case "infiniteammo": crateMesh.renderer.material.mainTexture = textureUnlimitedAmmo;
            break;
            case "immune": crateMesh.renderer.material.mainTexture = textureUnlimitedShield;
            break;
            case "instant": crateMesh.renderer.material.mainTexture = textureInstantShot;
            break;
            case "tesla": crateMesh.renderer.material.mainTexture = textureTesla;
            break;
            case "nuke": crateMesh.renderer.material.mainTexture = textureNuke;
            break;
        }
    }

    /// <summary>
    /// Waits 4 seconds, then removes the cloth parachute.
    /// </summary>
    IEnumerator KillChute()
    {
        yield return new WaitForSeconds(4f);
        Destroy(clothParachute.gameObject);
    }

    /// <summary>
    /// Removes the crate 15 seconds after the coroutine starts.
    /// </summary>
    IEnumerator KillBonus()
    {
        yield return new WaitForSeconds(15f);
        Destroy(this.gameObject);
    }

    private void GetBonus()
    {
        audio.clip = soundPickup;
        audio.Play();

        Instantiate(bonusExplosion, transform.position, bonusExplosion.transform.rotation);
        // Both are checked because either chute may already be gone after landing.
        if (clothParachute) Destroy(clothParachute.gameObject); 
        if (parachute) Destroy(parachute.gameObject);
        ActivateBonus();
        // Removing the collider blocks a second pickup during the half-second before the object is
        // destroyed. That delay also lets the pickup sound on this object play.
        Destroy(collider);
        crateMesh.renderer.enabled = false;
        Destroy(this.gameObject, 0.5f);
    }

    private void ActivateBonus()
    {
        // If the type is unrecognised the text stays empty, but the popup is still spawned.
        string popText = string.Empty;
        switch(type)
        {
            case "ammo": 
                levelManager.AddAmmo();
                popText = "Ammo Refill";
                break;
            case "coin": 
                // Coin crates add a fixed 50 straight to the manager's coin count.
                levelManager.coins += 50;
                popText = "50 Coins";
                break;
            case "slow": 
                levelManager.ActivateBonusSlow();
                popText = "Slow Time";
                break;
            case "shield":
                // Shield bonuses need at least one generator. Without one, only the notice text is
                // shown.
                if (levelManager.generators.Count > 0)
                {
                    levelManager.ActivateShieldBonus();
                    popText = "Regenerate Shield";
                }
                else
                {
                    popText = "Shields Not Available";
                }
                break;
            case "health": 
                levelManager.ActivateHealthBonus();
                popText = "Repair Buildings";
                break;
            case "flak": 
                levelManager.ActiveFlakBonus();
                popText = "Anti-Air Barrage";
                break;
            case "freeze": 
                levelManager.ActivateBonusFreeze();
                popText = "Freeze Time";
                break;
            case "infiniteammo": 
                levelManager.ActivateBonusAmmo();
                popText = "Infinite Ammo";
                break;
            case "immune":
                if (levelManager.generators.Count > 0)
                {
                    levelManager.ActivateBonusImmune();
                    popText = "Shield Boost";
                }
                else
                {
                    popText = "Shields Not Available";
                }
                break;
            case "instant": 
                levelManager.ActivateBonusInstant();
                popText = "Instant Missiles";
                break;
            case "tesla": 
                levelManager.ActivateBonusTesla();
                popText = "Tesla Missiles";
                break;
            case "nuke": 
                levelManager.ActivateBonusNuke();
                popText = "Nuke";
                break;
        }

        // The popup spawns at the prefab's own position and rotation, not at the crate.
        GUIText popup = Instantiate(bonusPopPrefab, bonusPopPrefab.transform.position, bonusPopPrefab.transform.rotation) as GUIText;      
        FadingText popTxt = popup.GetComponent<FadingText>();
        popTxt.Init(80, popText, new Color32(130, 216, 129, 255), 0.5f);        
    }
}
