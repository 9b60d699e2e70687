/*
 * Plays auRandomSounds in a fixed round-robin order, one clip per call, starting at element 1
 * because the index advances before playing.
 */
using UnityEngine;

public class AiSoundPlayer : MonoBehaviour {
	
	private int iSound;
	
	public AudioClip[] auRandomSounds;

	// Use this for initialization
	void Start () {
		iSound = 0;
	}
	
	public void PlaySoundRandom () {
		iSound ++;
		if(iSound >= auRandomSounds.Length)
		{
			iSound = 0;
		}
		audio.PlayOneShot(auRandomSounds[iSound]);
	}
}
