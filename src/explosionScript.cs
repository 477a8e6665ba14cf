using UnityEngine;

//remove particle effect after time.
public class explosionScript : MonoBehaviour {
	float startTime;

	void Start () {
		startTime = Time.time;
	}

	void Update () {
	         // Removes the explosion three seconds after it spawns.
	         if (Time.time - startTime > 3) {
						Destroy (this.gameObject);
						}
	}
}
