using UnityEngine;

public class FakeSkybox : MonoBehaviour {


	public Camera cameraSkybox;
	public Vector3 offset;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Copies only the camera's position, never its rotation; cameraSkybox must be assigned or
		// this throws.
		transform.position = cameraSkybox.transform.position + offset;
	
	}
}
