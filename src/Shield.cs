/*
 * Shield bubble that pulses its shader rim up from 0 after hits and eases its scale toward a
 * target every frame. It switches colour for downed and immune states. While immune, Up does
 * nothing, so a shield dropped during immunity stays down until ImmuneShield(false) restores it.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    private float shieldRim;
    private Color originalColor;
    private Color downColor;
    private Color32 immunityColor;
    public bool immune = false;
    private Vector3 targetScale;

    private float targetRim = 3f;

	void Start ()
    {
        shieldRim = targetRim;
        originalColor = renderer.material.GetColor("_Color");
        downColor = Color.red;
        immunityColor = new Color32(0, 115, 255, 255);
        targetScale = new Vector3(20, 20, 20);
	}

	void Update ()
    {
        if (shieldRim < targetRim)
        {
            // The rim grows back 5 per second, so after a hit it takes 0.6 seconds to return to 3.
            shieldRim += Time.deltaTime * 5;
            renderer.material.SetFloat("_Rim", shieldRim);
        }

        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * 5);
	}

    void GotHit()
    {
        shieldRim = 0;
    }

    void Down()
    {
        renderer.material.SetColor("_Color", downColor);
        shieldRim = 0;
        // A zero target scale lets Update shrink the bubble away smoothly.
        targetScale = new Vector3(0, 0, 0);
    }

    void Up()
    {
        if (!immune)
        {
            renderer.material.SetColor("_Color", originalColor);
            targetScale = new Vector3(20, 20, 20);
        }
    }

    public void ImmuneShield(bool _immune)
    {
        immune = _immune;
        if (immune)
        {
            targetRim = 1.2f;
            // Setting the rim directly skips the regrow. Switching off leaves the rim at 1.2 for
            // Update to raise back to 3.
            shieldRim = targetRim;
            renderer.material.SetColor("_Color", immunityColor);
            targetScale = new Vector3(23, 23, 23);
        }
        else
        {
            targetRim = 3f;
            renderer.material.SetColor("_Color", originalColor);
            targetScale = new Vector3(20, 20, 20);
        }
        renderer.material.SetFloat("_Rim", shieldRim);
    }
}
