/*
 * Fires the sniper rifle. Fire wakes enemies tagged EnemySoldier and EnemySoldier1 and plays the
 * shoot clip. When the 1-second fire timer allows, it casts one ray through the screen centre.
 * FireOneShot finds the hit enemy's script by collider tag and subtracts damage. A killing head
 * shot turns on one of three enemy cameras at random and slows time to 0.3 until TimeReset
 * restores it. A killing body shot only starts the death. Any other surface gets two hole decals.
 * The enemy is told to die by flags and a SendMessage, then destroyed after a delay.
 */
using UnityEngine;
using System.Collections;

public class GunFireScriptSniper : MonoBehaviour
{
	/// <summary>
	/// Serializable so the clips can be set in the Inspector; only their names are passed to
	/// CrossFade.
	/// </summary>
	[System.Serializable]
	public class SniperGunAnimations
	{
		public AnimationClip Bolt;
		public AnimationClip Idle;
		public AnimationClip Shoot;

	}
	public  SniperGunAnimations Anim;
	/// <summary>
	/// Filled by Physics.Raycast on each shot.
	/// </summary>
	private RaycastHit hit;
	public float Reload;
	public GameObject prefab_timer;
	private Timer SniperFireTimer;
	public GameObject HolesPrefab;
	public GameObject HolesPrefab1;
	public bool zoomOut ;
	public int RandomHeadShotNumber;
	GameObject[] enemiesList;
	GameObject[] enemiesList1;
	GameObject[] enemiesList2;
	public GameObject ZoomView;
	Vector3 explosionPos;
	public float power = 100f;
	float Radius = 5f;

	// Use this for initialization
	void Start ()
	{
		// Copied from Constants and only logged here.
		Reload = Constants.SniperGunReload;
		Debug.Log ("value of reload" + Reload);
		// Toggle on this timer limits real shots to one per second.
		SniperFireTimer = CreateTimer (1f);
		SniperFireTimer.StartTimer();
	}
	// Update is called once per frame
	void Update ()
	{
	}
	IEnumerator ReloadGun(){
		Debug.Log ("Coming Here");
		// WaitForSeconds runs on scaled time, so at time scale 0.3 the bolt clip starts about 3.3
		// real seconds after the shot.
		yield return new WaitForSeconds(1f);	
		animation.CrossFade (Anim.Bolt.name, 0.1f);
	}
	public void FireOneShot(){
		// SoundManager is looked up by name on every shot and its sound method is called by name.
		GameObject.Find ("SoundManager").SendMessage ("Play_SniperGun_Sound");
		StartCoroutine (PlayReloadSound());

			// Integer division comes before the float conversion: a width of 1281 gives 640, so
			// the ray is cast through the screen centre.
			float _x= Screen.width/2;
		float _y = Screen.height/2;
		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (_x, _y, 0));
		Debug.DrawRay(ray.origin,ray.direction * 1000,Color.yellow);
		// No distance is given, so the nearest collider at any range is hit.
		if (Physics.Raycast (ray, out hit)) {
			Debug.Log ("Collider name" + hit.collider.name);

			if (hit.collider.tag == "EnemySoldierHead") {
				Debug.Log ("In colliding Enemy Soldier Head");
				hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().SoldierHealth -= Constants.PlayerBulletFactorSniperGun;
				// isDestroyed makes the death run only once, even if more hits land before the
				// delayed Destroy.
				if ((hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().SoldierHealth <= 0) && (hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().isDestroyed == false)) {
					hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().isDestroyed = true;
					hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().HitBullet = true;
					hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().MoveCompleted = false;
					hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().SendMessage("InitailaizeDeath");
					// The zoom view is hidden while the kill camera shows; TimeReset turns it back
					// on.
					ZoomView.SetActive (false);
					// Random.Range with int arguments excludes the upper bound, so r is 0, 1 or 2.
					int r = Random.Range (0, 3);
					if (r == 0) {
						hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().CivilFighterCamera.gameObject.SetActive (true);
					} else if (r == 1) {
						hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().CivilFighterCamera1.gameObject.SetActive (true);

					} else if (r == 2) {
						hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().CivilFighterCamera2.gameObject.SetActive (true);

					}

					// isGameSlow also suppresses the blood flash in the level controllers.
					Time.timeScale = 0.3f;
					Constants.isGameSlow = true;
					StartCoroutine (TimeReset ());
					// The delay is scaled, so at 0.3 it lasts about 3.3 real seconds.
					Destroy (hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().gameObject, 1f);
				
				}
			}
			else if (hit.collider.tag == "EnemySoldierTowersHead") {
				explosionPos=hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().gameObject.transform.position;
				Debug.Log ("In colliding Enemy Soldier Head");
				hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().SoldierHealth -= Constants.PlayerBulletFactorSniperGun;
				if ((hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().SoldierHealth <= 0) && (hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().isDestroyed == false)) {
					hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().isDestroyed = true;
					hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().HitBullet = true;
					hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().MoveCompleted = false;
					hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().SendMessage("InitailaizeDeath");
					ZoomView.SetActive (false);
					int r = Random.Range (0, 3);
					if (r == 0) {
						hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().CivilFighterCamera.gameObject.SetActive (true);
					} else if (r == 1) {
						hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().CivilFighterCamera1.gameObject.SetActive (true);

					} else if (r == 2) {
						hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().CivilFighterCamera2.gameObject.SetActive (true);

					}

					Time.timeScale = 0.3f;
					Constants.isGameSlow = true;
					StartCoroutine (TimeReset ());
					Destroy (hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().gameObject, 1f);

				}
			}
			else if (hit.collider.tag == "EnemySoldierTowers") {
				Debug.Log ("In colliding Enemy Soldier Body M9");
				hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().SoldierHealth -= Constants.PlayerBulletFactorSniperGun;
				if ((hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().SoldierHealth <= 0) && (hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().isDestroyed == false)) {
					hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().isDestroyed = true;
					hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().HitBullet = true;
					hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().MoveCompleted = false;
					hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().SendMessage("InitailaizeDeath");
					// Body kills get no kill camera; the 5-second delay leaves time for the death
					// to play.
					Destroy (hit.collider.gameObject.GetComponentInParent<EnemySoldier2Script> ().gameObject, 5f);

				
				}
			}
			else if (hit.collider.tag == "EnemySoldierBody") {
				Debug.Log ("In colliding Enemy Soldier Body M9");

				hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().SoldierHealth -= Constants.PlayerBulletFactorSniperGun;
				if ((hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().SoldierHealth <= 0) && (hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().isDestroyed == false)) {
					hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().isDestroyed = true;
					hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().HitBullet = true;
					hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().MoveCompleted = false;
					hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().SendMessage("InitailaizeDeath");
					Destroy (hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript> ().gameObject, 5f);


				}
			}
			else {
				// Decals face the same way as the gun and are removed after 3 s.
				GameObject _Hole = (GameObject)Instantiate (HolesPrefab, hit.point, transform.rotation);
				GameObject _Hole1 = (GameObject)Instantiate (HolesPrefab1, hit.point, transform.rotation);
				Destroy (_Hole, 3f);
				Destroy (_Hole1, 3f);
			}
		}


	}
	public void Fire(){

		enemiesList = GameObject.FindGameObjectsWithTag ("EnemySoldier");
		enemiesList1 = GameObject.FindGameObjectsWithTag ("EnemySoldier1");
		enemiesList2 = GameObject.FindGameObjectsWithTag ("EnemySoldier2");
		
		// The preference is written only on the first shot after a level start resets it.
		if (PlayerPrefs.GetInt(Constants.PLAYER_PREF_FIRINGSTART)==0) {

			PlayerPrefs.SetInt (Constants.PLAYER_PREF_FIRINGSTART, 1);
		}

		
		// The tag EnemySoldier is read with EnemySoldier2Script and EnemySoldier1 with
		// CivilFighterEnemyScript, so each tag needs that component.
		foreach (GameObject enemy in enemiesList) {
			if (!enemy.GetComponent<EnemySoldier2Script> ().isStartFiring) {
				enemy.GetComponent<EnemySoldier2Script> ().isStartFiring = true;
			}
		}
		foreach (GameObject enemy in enemiesList1) {
			if (!enemy.GetComponent<CivilFighterEnemyScript> ().isStartFiring) {
				enemy.GetComponent<CivilFighterEnemyScript> ().isStartFiring = true;
			}
		}
		
		// The shoot clip plays on every call, even when the timer blocks the shot.
		animation.CrossFade (Anim.Shoot.name, 0.1f);
		if (SniperFireTimer.Toggle ()) {
			FireOneShot ();
			StartCoroutine (ReloadGun ());
		
			Debug.Log ("Firing bullet new ");
		}
	}

	private Timer CreateTimer(float delay_){
		GameObject _timerObject = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer _timer = _timerObject.GetComponent<Timer>();
		_timer.SetTimeDuration(delay_);
		return _timer;
	}

	IEnumerator PlayZoomAnimation(){
			yield return new WaitForSeconds(1f);	
		zoomOut = false;
	}	
	IEnumerator PlayReloadSound(){
			yield return new WaitForSeconds(1f);	
		GameObject.Find ("SoundManager").SendMessage ("Play_Reload_Sound");
	}
	/// <summary>
	/// The 1-second wait runs at the slowed scale, so slow motion lasts about 3.3 real seconds
	/// before normal speed and the zoom view return.
	/// </summary>
	IEnumerator TimeReset(){
			yield return new WaitForSeconds(1f);	
		Time.timeScale = 1f;
	Constants.isGameSlow=false;
		ZoomView.SetActive (true);
	}

}
