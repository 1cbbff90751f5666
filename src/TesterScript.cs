using UnityEngine;

/// <summary>
/// On each left click, logs the name, tag, hit point and position of the collider under the cursor.
/// </summary>
public class TesterScript : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{

		if(Input.GetMouseButtonDown(0))
		{
			Debug.Log("Input.GetMouseButtonDown ");
			// We need to actually hit an object
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit))
	        {
				Debug.Log("Name = " + hit.collider.name);
				Debug.Log("Tag = " + hit.collider.tag);
				Debug.Log("Hit Point = " + hit.point);
				Debug.Log("Object position = " + hit.collider.gameObject.transform.position);
				Debug.Log("--------------");
			}
		}
	}
}
