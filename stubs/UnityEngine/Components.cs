// Stand-in for the Unity engine: particles, sound, animation and text assets, with no output.
namespace UnityEngine
{
	// Plays from Play() until its duration has passed.
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float startSpeed;
		public float emissionRate;
		public float duration = 5;
		float playedAt = float.MinValue;

		public bool isPlaying { get { return Time.time - playedAt < duration; } }

		public void Play()
		{
			playedAt = Time.time;
		}
	}

	// Plays from Play() to Stop(); a playing source's time advances with the game's.
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		float position;
		float playedAt;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public float time
		{
			get { return playing ? position + Time.time - playedAt : position; }
			set { position = value; playedAt = Time.time; }
		}

		public void Play()
		{
			playing = true;
			time = 0;
		}

		public void Stop()
		{
			position = time;
			playing = false;
		}
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName, int layer, float normalizedTime)
		{
		}
	}

	// Shows round an object; MissionSelector turns it off through reflection.
	public class Halo : Behaviour
	{
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}
}
