using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PlyrControl : MonoBehaviour {
	public GlobalsScripts globals;
	public float vertSpeed;
	public float horzSpeed;
	public float zRot;
	public float accelSpeed;
	public float velocity;
	public float rotSpeed;
	public float gravity;
	public float simRotationOffset; //required to make the simulatedForce work properly with the simulated acceleration, since the forces are relative to the unrotated ship

	public Boundary boundary;
	

	ParticleSystem flameSystem; // the thrusters that make the ships fly.
	ParticleSystem lthrust; // The thruster systmems on either side of the ship
	ParticleSystem rthrust;	// used to show the player when they are rotating

	// Sounds.
	AudioSource thrusterSound;
	AudioSource lilThrusterSound;
	AudioSource laserSound;
	

	public Transform gunLoc;
	public GameObject shot;
	public float fireRate;
	float nextFire;

	public float maxFuel;
	public float fuel;
	public Text fuelLabel;

	public int maxAmmo;
	public int ammo;
	public Text ammoLabel;
	public Text scoreLabel;
	public Text txtObjectiveState;

	public float maxHealth;
	public float health;
	public Slider healthBar;

	public Text timeDisplay;
	public Text timeLabel;

	public GameObject landingPad;
	public ParticleSystem landingParticles;

	bool isShooting = false;
	bool isThrusting = false;

	bool screentouched = false;

	public float accelerometerFactor;

	public GameObject explosion;

	public GameObject groundEffect;
	public ParticleSystem groundEffectParticles;

	Vector3 getAccelerometerVector()
	{
	    // Lerp from zero with t = deltaTime / 0.05 scales the tilt by frame time: at 60 fps t ≈
	    // 0.33, and from 0.05 s per frame t clamps to 1.
	    return Vector3.Lerp(Vector3.zero, Input.acceleration, Time.deltaTime / 0.05f);
	}

	//Check whether the player is on the landing pad, and trigger the resupply ship particle effect 
	void OnTriggerStay(Collider other){
				// The resupply particles act as a cooldown, so each refill of +10 health, +10 ammo
				// and +50 fuel (capped at the maxima) waits until the effect stops.
				if (other.gameObject == landingPad && !landingParticles.isPlaying) {		
						health = Mathf.Clamp (health+10, 0, maxHealth);
						ammo = Mathf.Clamp (ammo + 10, 0, maxAmmo);
						fuel = Mathf.Clamp (fuel + 50, 0, maxFuel);
						landingParticles.Play ();
				}
		}

	//GUI controls for the iPhone
	public void StartThrusting()
	{
		isThrusting = true;
	}

	public void StopThrusting()
	{
		isThrusting = false;
	}

	public void StartShooting()
	{
		isShooting = true;
	}
	
	public void StopShooting()
	{
		isShooting = false;
	}

	//init game
	void Start(){
		InitFlames();
		if (globals.playerData.Difficulty == 0) {
			// Easy difficulty doubles thrust once at start; it is also the only setting with the
			// speed cap further down.
			accelSpeed = accelSpeed * 2;
		}
	}

	void InitFlames(){
		if(flameSystem == null){
			
			// Child objects must be named exactly Flame, lthrustPart, rthrustPart, thrusterNoise,
			// lilthrustNoise and laserNoise, since these fields are used later without null
			// checks.
			Component[] pSystems = gameObject.GetComponentsInChildren(typeof(ParticleSystem));
			// get the particles systems for the thrusters
			foreach(Component pSystem in pSystems) {
				if(pSystem.name.Equals("Flame")) {
					flameSystem = (ParticleSystem)pSystem;
				} else if(pSystem.name.Equals("lthrustPart")) {
					lthrust = (ParticleSystem)pSystem;
				} else if(pSystem.name.Equals("rthrustPart")) {
					rthrust = (ParticleSystem)pSystem;
				}
			}
			
			// Get the ship sounds
			Component[] sounds = gameObject.GetComponentsInChildren(typeof(AudioSource));
			foreach(Component sound in sounds) {
				if(sound.name.Equals("thrusterNoise")) {
					thrusterSound = (AudioSource) sound;
				} else if(sound.name.Equals("lilthrustNoise")) {
					lilThrusterSound = (AudioSource) sound;
				} else if(sound.name.Equals("laserNoise")) {
					laserSound = (AudioSource) sound;
				}
			}
		}
	}


	//Apply damage to player, set Dead state if health is gone.
	public void Damage(float damageAmt){
		// Health can go below zero; every hit at or below zero sets the dead flag again.
		health -= damageAmt;
		if (health <= 0) {
			globals.playerDead = true;		
		}
	}


	//all frame updates
	void Update(){
		//output sound and particle
		if (isThrusting) {		
			screentouched = true;
		} else {
			screentouched = false;
			}

		//shoot
		if (isShooting && Time.time > nextFire && ammo > 0 && !globals.playerDead) {
			ammo -= 1;
			// At most one shot every fireRate seconds, and each shot costs one ammo.
			nextFire = Time.time + fireRate;		//check fire rate
			GameObject newShot = Instantiate (shot, gunLoc.position, gunLoc.rotation) as GameObject;		//Add prefab.
			GoodLazarMove lazar = (GoodLazarMove)newShot.GetComponent(typeof(GoodLazarMove));	// add missile script to new prefab.
			lazar.globals = globals;
			lazar.explosion = explosion;
			lazar.damage = 5;
			laserSound.Play ();
			globals.lastShot = Time.time;
		}

		//Ground effect
		//only affect the ground if in the atmosphere
		if (groundEffect != null && thrusterSound.isPlaying && rigidbody.position.y < 15) {		
			groundEffect.transform.position = new Vector3(rigidbody.position.x, 0, rigidbody.position.z-2);						
			groundEffectParticles.emissionRate = 20;
				}
		else {			
			groundEffectParticles.emissionRate = 0;		
				}

		//Time
		//Decay, or hide the time display when untimed
		if (globals.timed) {
						// The countdown stops at zero instead of going negative.
						globals.time = globals.time - Time.deltaTime;
						if (globals.time < 0) {
								globals.time = 0;
						}
				} else {
			timeLabel.color = timeDisplay.color = new Color (0, 0, 0, 0);
				}
	}


	//Frame Physics update
	void FixedUpdate(){

		// Only accellerate if above the 'atmosphere'
		if (rigidbody.position.y > boundary.yMin ) {
			// Gravity is removed once per physics step, so it is a per-step change in speed. On or
			// below the ground both speeds reset.
			vertSpeed = vertSpeed - gravity;
	}
		else
		{
			vertSpeed = 0;
			horzSpeed = 0;
		}

		// Get two forces for forward motion - one for keyboard, another for mouse
		float simulatedForce = 0.0f;
		// The touch button always gives full thrust; the keyboard scales it by the Vertical axis,
		// from -1 to 1.
		if( screentouched == true)
			simulatedForce = accelSpeed;
		else
			simulatedForce = accelSpeed * Input.GetAxis("Vertical");

		// check if we're out of fuel, or the player is dead 
		if (fuel <= 0 || globals.playerDead) {
			simulatedForce = 0;
				}

		//set particle effect, sound and fule taking
		if (simulatedForce > 0)
		{
			flameSystem.enableEmission = true;
			flameSystem.startSpeed = 12.88f+rigidbody.velocity.magnitude;
			if(!thrusterSound.isPlaying){
				thrusterSound.Play ();
			}
			// Fuel is spent per physics step, e.g. 2.5 per second at a 0.02 s fixed step.
			fuel -= 0.05f;
		}
		else
		{
			flameSystem.enableEmission = false;
			if(thrusterSound.isPlaying) {
				thrusterSound.Stop ();
			}
		}

		// now rotation forces
		float simulatedRotation = 0.0f;

		// Applying an accelerometer, so you can flip your phone upside down to 'turn around'
		Vector3 accel = getAccelerometerVector();
		float inputX = accel.x;
		// A dead zone of 0.06 ignores small tilts; the tilt is capped at ±2.
		if(Mathf.Abs(inputX) > 0.06f)
		{
			simulatedRotation = Mathf.Clamp(inputX,-2,2) * accelerometerFactor * rotSpeed;
		} else {
			simulatedRotation = 0f;
		}

				// The keyboard turns the ship only when tilt gives no rotation.
				if (simulatedRotation == 0)
					simulatedRotation = Input.GetAxis ("Horizontal") * rotSpeed;
		
		// check if we're out of fuel, or dead
		if (fuel <= 0 || globals.playerDead) {
			simulatedRotation = 0;
		}  

		//rotate. This process doesn't affect forward velocity directly, so we 'simulate' it.
		//check for chanage in input
		if (simulatedRotation > 0) {		
			lthrust.enableEmission = true;
				}
			 else	{
			lthrust.enableEmission = false;
				}
		if (simulatedRotation < 0) {			
			rthrust.enableEmission = true;
				
				}
			 else {
			 rthrust.enableEmission = false;
			}

		//apply it
		if(simulatedRotation != 0) {
			if(!lilThrusterSound.isPlaying){
				lilThrusterSound.Play();
			}
			fuel -= 0.02f;
		} else {
			if(lilThrusterSound.isPlaying) {
				lilThrusterSound.Stop ();
			}
		}

		//Update rotation
		zRot = zRot - simulatedRotation;

		// Wrap zRot to 180
		if (zRot > 180 )
			zRot = zRot - 360;
		if (zRot < -180)
			zRot = zRot + 360;

		rigidbody.rotation = Quaternion.Euler(0, 0, zRot);

		//We need to predict and simulate the affects of rotation, to apply a smooth motion to the x and y speeds.
		//We need to use trig to get the effect of accelleration in the direction that the ship is currently facing.

		float simulatedRotationZed = zRot + simRotationOffset;

		// Degrees to radians; the thrust vector follows the ship's heading plus the offset.
		float simulatedForceX = simulatedForce * Mathf.Cos (simulatedRotationZed * (2 * Mathf.PI) / 360.0f);	//convert zRot to radian, cos for x
		
		float simulatedForceY = simulatedForce * Mathf.Sin (simulatedRotationZed * (2 * Mathf.PI) / 360.0f);	//sin for y

		vertSpeed = vertSpeed + simulatedForceY;
		horzSpeed = horzSpeed + simulatedForceX;

		// limit max speeds
		float maxSpeed = 20;
		float minSpeed = -20;

		// The ±20 cap applies only on Easy.
		if (globals.playerData.Difficulty == 0) {
			if (vertSpeed > maxSpeed) {
				vertSpeed = maxSpeed;
			}
			if (vertSpeed < minSpeed) {
				vertSpeed = minSpeed;
			}

			if (horzSpeed > maxSpeed) {
				horzSpeed = maxSpeed;
			}
			if (horzSpeed < minSpeed) {
				horzSpeed = minSpeed;
			}
		}

		// Push the ship!
		// Velocity is replaced every step, so the ship's motion comes only from vertSpeed and
		// horzSpeed.
		rigidbody.velocity = new Vector3 (horzSpeed, vertSpeed, 0);

		// set labels and protect bounds
		fuelLabel.text = Mathf.RoundToInt (fuel).ToString ();
		ammoLabel.text = ammo.ToString();
		healthBar.value = health / maxHealth;
		// Shown as minutes:seconds, e.g. 75.4 s shows 01:15.
		System.TimeSpan t = System.TimeSpan.FromSeconds(globals.time);
		timeLabel.text = string.Format("{0:00}:{1:00}", 
		                               t.Minutes, 
		                               t.Seconds);
		if(globals.time < 10) {
			timeLabel.color = Color.red;
		}
		// Pads to eight digits, e.g. 1234 shows 00001234.
		scoreLabel.text = globals.score.ToString("D8");
		txtObjectiveState.text = string.Format("Kills: {0} / {1}", globals.currentKills, globals.objectiveKills);

		// check boundaries and fix
		if (rigidbody.position.y <= boundary.yMin ) {								//On the ground
			// Resting on the ground pins the ship at yMin. A tilt over 10 degrees costs 20 health
			// per second, and the ship levels at 20 degrees per second.
			Vector3 tmpPvec = rigidbody.position;
			tmpPvec.y = boundary.yMin;
			rigidbody.position = tmpPvec;
						if (Mathf.Abs (zRot) > 10) {
								Damage (Time.deltaTime * 20);
						}
						if (vertSpeed < 0)
								vertSpeed = 0;
						if (zRot > 0) {
								zRot = zRot - 20 * Time.deltaTime;
						}
						if (zRot < 0) {
								zRot = zRot + 20 * Time.deltaTime;
						}				
				}
				else
				{
					// lastMove is updated only while airborne.
					globals.lastMove = Time.time;
				}

		// The ship is pushed back one unit and its speed is reversed and scaled by bounciness;
		// only one wall is handled per step.
		if(rigidbody.position.y > boundary.yMax){						//At the top
						rigidbody.transform.Translate(new Vector3(0,-1,0), Space.World);
						vertSpeed = vertSpeed * -1 * boundary.bounciness;
		}
		else if( rigidbody.position.x > boundary.xMax ){				//Right
						rigidbody.transform.Translate(new Vector3(-1,0,0), Space.World);
						horzSpeed = horzSpeed * -1 * boundary.bounciness;
		}
		else if( rigidbody.position.x < boundary.xMin){					//left
						rigidbody.transform.Translate(new Vector3(1,0,0), Space.World);
						horzSpeed = horzSpeed * -1 * boundary.bounciness;
		}
		// handle everything else in the collide function.	 	
	}



}
