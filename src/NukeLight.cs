/*
 * Fades a light up toward 8 until it passes 7.5, then fades it down and destroys the object once
 * the intensity reaches zero.
 */
using UnityEngine;

public class NukeLight : MonoBehaviour
{
    private bool expanded = false;

	void Start ()
    {
	}

	void Update ()
    {
        if (!expanded)
        {
            if (light.intensity < 7.5f)
            {
                light.intensity = Mathf.Lerp(light.intensity, 8f, Time.deltaTime * 2f);
            }
            else
            {
                expanded = true;
            }
        }
        else
        {
            if (light.intensity > 0f)
            {
                // Lerping toward -1 instead of 0 lets the intensity actually cross zero, so the
                // destroy branch is reached.
                light.intensity = Mathf.Lerp(light.intensity, -1f, Time.deltaTime * 1.5f);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
	}
}
