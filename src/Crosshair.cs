/*
 * Slides this object along the x axis to follow the mouse, using the x of the point where a mouse
 * ray hits screenMask colliders.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour
{
	public LayerMask screenMask; // Screen BOX (FROM Blasters)
	Ray mouseRay;
	RaycastHit rayHit;
	
	float posX;
	
	//---------------------------
	void Start ()
	{
	}
	
	//---------------------------
	void Update ()
	{
		mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		// With no hit, the position stays unchanged.
		if(Physics.Raycast(mouseRay, out rayHit, 1000, screenMask)) // Only hit screens
		{
			posX = rayHit.point.x;
				
			transform.position = new Vector3(posX, 0, 0);
		}
	}
}
