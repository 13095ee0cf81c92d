/*
 * Keeps a GUIText popup for duration seconds, then fades its alpha and destroys it.
 */
using UnityEngine;

public class ScorePop : MonoBehaviour
{
    public float duration;
    private float life;

	void Start ()
    {
        life = Time.time + duration;
	}

	void Update ()
    {
        if (Time.time > life)
        {
            FadeOut();
        }
	}

    private void FadeOut()
    {
        Color _c = guiText.material.color;
        // Alpha drops by 2 per second, so a fully opaque popup vanishes in half a second.
        _c = new Color(_c.r, _c.g, _c.b, _c.a -= Time.deltaTime * 2);
        guiText.material.color = _c;

        if (_c.a < 0)
            Destroy(this.gameObject);
    }
}
