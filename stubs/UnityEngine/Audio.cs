// Stands in for the engine's audio source: nothing is heard; Play prints the clip a person would hear.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;

		public void Play()
		{
			if (clip != null) Engine.Print("sound: " + clip.name);
		}

		// Nothing goes on sounding here, so there is nothing to stop.
		public void Stop()
		{
		}
	}
}
