using UnityEngine;

public class planetspin : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//frame rate independent planet rotation
					float rotSpeed = Time.deltaTime*5;
		
						transform.Rotate (new Vector3 (0, rotSpeed, 0));
	}
}
