using UnityEngine;

public class badLazarMove : MonoBehaviour {
	public float speed;
	public GameObject explosion;
	public PlyrControl playerData;
	public Rigidbody player;

	//Turn towards player, with a random inaccuracy, and fly
	void Start () {
		// Aims at a random point within 10 units of the player, so shots can miss.
		Vector3 target = player.transform.position + Random.insideUnitSphere * 10;
		transform.LookAt (target);
		rigidbody.velocity = (target - transform.position).normalized * speed;
	}

	// Checks for collision and damages the player
	void OnTriggerEnter(Collider other) {
		// Matches colliders by object name; a hit deals 10 damage.
		if (other.name.Equals ("playermodel")) {
			Instantiate (explosion, rigidbody.position, new Quaternion ());
			playerData.Damage (10);
			Destroy (gameObject);
		} else if (other.name.Equals ("terrain")) {
			Destroy (gameObject);
		}
	}

	void Update () {
		
	}
}
