/*
 * Shows a coin reward text that fades out and destroys itself. Init sets the text and colour,
 * shifts texts already under the "_Coin Texts" holder down by 0.015 in y, and then puts the new
 * text under that holder.
 */
using UnityEngine;

public class CoinFadingText : MonoBehaviour
{
	Transform textHolder;
	float fadingSpeed = 0.75f;
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		FadeOut ();
	}

	void FadeOut() {
		Color c = guiText.material.color;
		// Alpha drops by 0.75 per second, so a text that starts fully opaque lasts about 1.33
		// seconds.
		c = new Color(c.r, c.g, c.b, c.a-=Time.deltaTime*fadingSpeed);
		guiText.material.color = c;
		if (c.a<0) {
			Destroy(gameObject);
		}
	}

	public void Init(string _t, Color _c) {
		guiText.material.color = _c;
		guiText.text = _t;
		textHolder = GameObject.Find("_Coin Texts").transform;
		if (textHolder.childCount>0) {
			Transform[] moveUp = textHolder.GetComponentsInChildren<Transform>();
			foreach (Transform t in moveUp) {
				float newPos = t.position.y-0.015f;
				t.position = new Vector3(t.position.x, newPos, t.position.z);
			}
		}	
		transform.parent = textHolder;
	}


}
