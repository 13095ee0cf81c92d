using UnityEngine;

/// <summary>
/// Mirrors the editor's shield toggle onto this building's "Shield" child every frame.
/// </summary>
public class DummyBuilding : MonoBehaviour
{
	// scirpt variables
	BaseEditor baseEditor;
	
	// GameObjects
	Transform shield;
	
	//---------------------
	void Start() 
	{
		baseEditor = Camera.main.GetComponent<BaseEditor>();
		
		// Requires a direct child named "Shield"; without it Update throws on every frame.
		shield = transform.FindChild("Shield");
	}
	
	//---------------------
	void Update() 
	{
		// If shield bonus switched on in Editor
		if (baseEditor.shieldOn == true) 
		{
			shield.gameObject.SetActive(true);
		}
		
		// If shield bonus switched off in Editor
		if (baseEditor.shieldOn == false) 
		{
			shield.gameObject.SetActive(false);
		}
	}
}
