using UnityEngine;

public class FadingText : MonoBehaviour
{
	
	Transform textHolder;
	float fadingSpeed;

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
		c = new Color(c.r, c.g, c.b, c.a-=Time.deltaTime*fadingSpeed);
		guiText.material.color = c;
		if (c.a<0) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Fade speed is alpha per second, e.g. 0.35 fades a full text in about 2.9 seconds.
	/// </summary>
	public void Init(int _s, string _t, Color _c, float _f) {
		fadingSpeed = _f;
		guiText.material.color = _c;
		guiText.text = _t;
		guiText.fontSize = _s;
		textHolder = GameObject.Find("_Center Texts").transform;
		// Pushes existing center texts down 0.04 so the newest sits on top.
		if (textHolder.childCount>0) {
			Transform[] moveUp = textHolder.GetComponentsInChildren<Transform>();
			foreach (Transform t in moveUp) {
				// The holder itself comes first in the list; moving it would carry its children too.
				if (t == textHolder) continue;
				float newPos = t.position.y-0.04f;
				t.position = new Vector3(t.position.x, newPos, t.position.z);
			}
		}	
		transform.parent = textHolder;
	}
}
