/*
 * Bobs the object around root, captured in Start, following sine curves of game time;
 * LevelSelectScreen moves root to shift where the pulse happens.
 */
using UnityEngine;

public class CameraPulse : MonoBehaviour 
{

	public float xMagnitude;
	public float yMagnitude;
	public float zMagnitude;
	public Vector3 root;
	public bool sin;
	public bool cos;
	// Use this for initialization
	void Start () 
	{
		root = transform.position;
	
	}
	
	// Update is called once per frame
	void Update () {
	
		float time = Time.time;
		
		float sinValue = Mathf.Sin(time);
		float cosValue = Mathf.Cos(time);

		// x adds sine and cosine, so it peaks near 1.41 times xMagnitude; y and z swing between
		// plus and minus their magnitudes over a 2π-second period.
		transform.position = root + new Vector3(sinValue*xMagnitude+cosValue*xMagnitude,sinValue*yMagnitude,sinValue*zMagnitude);
	}
}
