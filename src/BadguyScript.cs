/*
 * Drives one enemy ship. Start gives it a speed along negative z and finds its particle systems.
 * Each frame, Update runs steering and, for shooting ships, burst fire, until GetHit drops health
 * to zero. Death is one-way: isDead stops AI and firing, turns on gravity, swaps the particle
 * effects and spins the ship, and the next terrain trigger calls BlowUp to spawn an explosion and
 * destroy the object. Start reads difficulty and the player from the shared GlobalsScripts, so
 * _globals must be set before Start runs.
 */
using UnityEngine;

public class BadguyScript : MonoBehaviour 
{
	public float minSpeed = 10;
	public float maxSpeed = 30;
	public float health = 10;
	public bool doesShoot = false;
	
	private float lastFired;
	private bool isFiring;
	private float lastBurst;
	
	/// <summary>
	/// Number of shots already fired in the current burst.
	/// </summary>
	private int burst;
	/// <summary>
	/// Minimum seconds between attempts to start firing.
	/// </summary>
	private float fireFreq = 2;
	private float burstFreq = .2f;
	private int burstCount = 5;
	public float attackRange = 1000;
	
	public GameObject lazar;
	public int Type;
	public ParticleSystem goodParticles;
	public ParticleSystem badParticles;
	public GlobalsScripts _globals;
	public Vector3 defaultPosition;
	/// <summary>
	/// Cruising velocity that RunAI returns to whenever no terrain is ahead.
	/// </summary>
	public Vector3 defaultVelocity;
	public Vector3 searchVector;
	
	public float speed;
	public bool isDead = false;

	// Use this for initialization
	protected virtual void Start () {
	
		// A speed of 0 means pick one at random between minSpeed and maxSpeed; any preset nonzero
		// speed is kept.
		if(speed == 0)
		{
			speed = Random.Range(minSpeed,maxSpeed);
		}
		
		// Any difficulty above zero cuts the gap between firing attempts from 2 to 0.5 seconds.
		if(_globals.playerData.Difficulty > 0)
		{
			attackRange = 1000;
			fireFreq = .5f;
		}
			
		rigidbody.velocity = new Vector3(0,0,-speed);
		
		defaultPosition = rigidbody.position;
		defaultVelocity = rigidbody.velocity;
		
		searchVector = new Vector3(0,0,-40);
		// The child systems are looked up by name only when goodParticles is unassigned; Update
		// uses both once the ship is dead.
		if(goodParticles == null)
		{
			Component[] comps = this.gameObject.GetComponentsInChildren(typeof(ParticleSystem));
			
			foreach(Component comp in comps)
			{
				if(comp.name.Equals("goodParticles"))
				{
					goodParticles = comp as ParticleSystem;
				}
				else if(comp.name.Equals("badParticles"))
				{
					badParticles = comp as ParticleSystem;
				}
			}
		}
	}
	
	private void RunAI()
	{
		RaycastHit hit;
		// Ray normalizes its direction, so the cast looks 100 units along negative z whatever the
		// length of searchVector.
		Ray seeker = new Ray(transform.position,searchVector);
		Debug.DrawRay(seeker.origin, seeker.direction, Color.cyan,10);
		if(Physics.Raycast(seeker,out hit, 100))
		{
			if(hit.collider.tag == "terrain")
			{
				Vector3 currentPosition = transform.position;
				// With terrain ahead, the ship steers toward x = 0 and toward y = 220 at 10 units
				// per second each, on top of cruise; at x = -5, y = 300 the velocity becomes (10,
				// -10, -speed).
				if(currentPosition.x <= 0)
				{
					rigidbody.velocity = defaultVelocity + new Vector3(10,0,0);
				}
				else
				{
					rigidbody.velocity = defaultVelocity + new Vector3(-10,0,0);
				}				
					
				if(transform.position.y <= 220)
				{
					rigidbody.velocity = rigidbody.velocity + new Vector3(0,10,0);
				}
				else
				{
					rigidbody.velocity = rigidbody.velocity + new Vector3(0,-10,0);
				}
			}
			else
			{
				// Anything other than terrain, or no hit at all, restores the cruise velocity.
				rigidbody.velocity = defaultVelocity;
			}
			
		}
		else
		{
			rigidbody.velocity = defaultVelocity;
		}
	
	}
	
	private void RunFireControl()
	{
		
		if(Vector3.Distance(rigidbody.position, _globals.playerBody.position) > attackRange)
			return;
		
		// Once a burst has started, isFiring bypasses the interval check so later frames can keep
		// firing; lastFired resets on every entry.
		if(Time.time - lastFired > fireFreq || isFiring)
		{
			// Fire the laser
			lastFired = Time.time;
			
			// The integer Random.Range excludes 10, so only 7, 8 and 9 pass: a 3 in 10 chance,
			// rolled again on every frame, including frames inside a burst.
			if(Random.Range(0,10) > 6)
			{

				if(!isFiring)
				{
					isFiring = true;
					burst = 0;
				}

				// Shots fire while burst runs from 0 to 5 and the seventh entry ends the burst, so
				// a burst has at most six shots.
				if(burst > burstCount)
				{
					isFiring = false;
					return;
				}
			
				// Shots within a burst are at least burstFreq (0.2 s) apart.
				if(Time.time - lastBurst > burstFreq)
				{
					burst++;
					lastBurst = Time.time;
					GameObject bullet = Instantiate(lazar,rigidbody.position,new Quaternion()) as GameObject;
					
					badLazarMove blazar = bullet.GetComponent( typeof(badLazarMove) ) as badLazarMove;
					blazar.playerData = _globals.playerControl;
					blazar.player = _globals.playerBody;
				}
			}
		}
	}
	private void OnTriggerEnter(Collider other) 
	{
		// The terrain is matched by object name, and a living ship that touches it is unaffected.
		if(other.name.Equals("terrain"))
		{
			if(isDead)
			{
				BlowUp();
			}
		}
	}
	
	public void GetHit(float damage)
	{		
		health -= damage;
		
		// At zero or below, the kill is scored and gravity makes the wreck fall.
		if(health <= 0)
		{
			isDead = true;
			_globals.ScoreAKill(Type);
			rigidbody.useGravity = true;
		}
	}
	
	protected virtual void Update()
	{
		if(!isDead)
		{
			if(doesShoot)
			{
				RunFireControl();
			}
			
			RunAI();
		}
		
		if(isDead)
		{
			//Start burning
			if(goodParticles.enableEmission)
			{
				goodParticles.enableEmission = false;
				badParticles.enableEmission = true;
				badParticles.Play();
			}
			
			// The falling wreck rolls 45 degrees per second about its forward axis.
			rigidbody.transform.Rotate(Vector3.forward,45*Time.deltaTime);
		}
	}
	
	protected void BlowUp()
	{
		Instantiate(_globals.crashExplosion,rigidbody.position,new Quaternion());
		Destroy(this.gameObject);
	}
}
