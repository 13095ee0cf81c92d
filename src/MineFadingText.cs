/*
 * Fades a GUIText out at 0.75 alpha per second while easing it 0.1 units upward. It is destroyed
 * once alpha drops below zero, so a fully opaque text lasts about 1.33 seconds.
 */
using UnityEngine;

public class MineFadingText : MonoBehaviour 
{
	private Vector3 targetPos;
	private float fadingSpeed = 0.75f;
	
	void Start ()
	{
		targetPos = transform.position + Vector3.up*0.1f;
	}
		
	void Update ()
	{		
		FadeOut();
	}
	
	void FadeOut ()
	{
		Color clr = guiText.material.color;
		clr = new Color(clr.r, clr.g, clr.b, clr.a - (Time.deltaTime*fadingSpeed));
		guiText.material.color = clr;
		if (clr.a < 0)
		{
			Destroy(gameObject);
		}
		
		// lerp position to target position
		transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime);
	}

	public void Init(string _t)
	{
		guiText.material.color = new Color32(130, 216, 129, 255);
		guiText.text = _t;
	}
}
