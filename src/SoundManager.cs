using UnityEngine;

/// <summary>
/// The component on the object named SoundManager: plays the gun's clips through its AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioClip SniperGunSound;
	public AudioClip ReloadSound;

	void Play_SniperGun_Sound () {
		audio.PlayOneShot (SniperGunSound);
	}
	void Play_Reload_Sound () {
		audio.PlayOneShot (ReloadSound);
	}
}
