using UnityEngine;

/// <summary>
/// A CivilFighter soldier: once firing has started it hits the player every FireInterval seconds of
/// game time until it dies; its death counts as an EnemySoldierDestroyedEventMsg.
/// </summary>
public class CivilFighterEnemyScript : MonoBehaviour {

	public float SoldierHealth = 100f;
	public bool isDestroyed;
	public bool HitBullet;
	public bool MoveCompleted = true;
	public bool isStartFiring;
	public float FireInterval = 4f;
	public Camera CivilFighterCamera;
	public Camera CivilFighterCamera1;
	public Camera CivilFighterCamera2;
	private float fireTime;

	void Update () {
		// Level 2 sets the pref so that soldiers do not wait for the player's first shot.
		if (isDestroyed || (!isStartFiring && PlayerPrefs.GetInt (Constants.PLAYER_PREF_FIRINGSTART) != 1)) {
			return;
		}
		fireTime += Time.deltaTime;
		if (fireTime >= FireInterval) {
			fireTime = 0f;
			Constants.PlayerHealth -= Constants.SoldierBulletHitPlayerHealthFactor;
			EventBroadcaster.SoldierBulletCollidingPlayer ();
		}
	}
	// Reached by SendMessage from GunFireScriptSniper.
	protected virtual void InitailaizeDeath () {
		EventBroadcaster.EnemySoldierDestroyed ();
	}
}
