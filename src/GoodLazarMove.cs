/*
 * Player laser that flies along +z at speed; when it hits a living badguy it applies damage and
 * removes itself.
 */
using System;
using UnityEngine;

public class GoodLazarMove : MonoBehaviour 
{

	public float speed;
	public float damage;
	public GameObject explosion;
	public GlobalsScripts globals;
	
	// Use this for initialization
	void Start () 
	{
		rigidbody.velocity = new Vector3(0,0,1) * speed;
	}
	
	private void OnTriggerEnter(Collider other) 
	{
		if(other.name.Equals("badguy"))
		{
			BadguyScript badguy = other.GetComponent( typeof(BadguyScript) ) as BadguyScript;
			Instantiate(explosion,rigidbody.position,new Quaternion());
			// An explosion appears on any badguy hit, but a dead ship takes no damage and the
			// laser carries on.
			if(!badguy.isDead)
			{
				badguy.GetHit(damage);
				Destroy(this.gameObject);
			}
			
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
