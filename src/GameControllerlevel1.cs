/*
 * Runs level 1 frame by frame. It counts down the shared wave clock in Constants and shows kills
 * against the target. While health is below half, it flashes a blood overlay. Each frame it
 * decides between completing the level and ending the game. Kill events subscribed in OnEnable
 * raise the kill count and queue delayed respawns. Health, pause, game-over, slow-motion and level
 * flags are static Constants fields shared with the sniper script and other scripts, so each scene
 * resets them at start. Completion unlocks the next level, then slides the completion layer in and
 * freezes time through StopGame.
 */
using UnityEngine;
using System.Collections;

public class GameControllerlevel1 : MonoBehaviour {

	public float Score ;
	public float BestScore;
	public int TargetNoOfLevelEnemies;
	public int NoOfEnemiesDestroyed;
	public GameObject GameOverLayer;
	public GameObject GamePausedLayer;
	private Timer BloodScreenTimer;
	public GameObject ZoomLayer;
	public GameObject onScreenBlood;
	public Camera HudCamera;
	public GameObject Player;


	public GameObject prefab_timer;

	public  GameObject SoldierPrefab;
	public  GameObject Soldier2prefab;
	public int soldiercount=2;
	public TextMesh EnemiesKillsText;
	void Start () {
		// Level 1 puts the firing-start preference back to 0; the sniper's Fire sets it to 1 on
		// the first shot.
		PlayerPrefs.SetInt (Constants.PLAYER_PREF_FIRINGSTART,0);
		// Update subtracts scaled frame time and ends the game at 0.5 or less, so the player gets
		// about 239.5 seconds of scaled time, longer in real time during slow motion.
		Constants.TimeForWave = 240f;
	
		Constants.LevelCount=1;
		// A fresh profile has level 1 unlocked, so completing it unlocks level 2.
		if (PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED) == 0) {
			PlayerPrefs.SetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED, 1);
		}


		// Pause, game over and StopGame leave the time scale at 0, and it carries over scene
		// loads, so it is set back to 1 here.
		Time.timeScale = 1f;
		onScreenBlood.SetActive(false);
		// Toggle on this 3-second timer rate-limits the blood flashes in Update.
		BloodScreenTimer = CreateTimer (3f);
		BloodScreenTimer.StartTimer();
		// Health and flags are static and keep values from the last scene, so they must be reset
		// before the first Update checks them.
		InitializeGameValues ();
	}
	void Update(){
		Constants.TimeForWave -= Time.deltaTime;
		EnemiesKillsText.text = NoOfEnemiesDestroyed.ToString() +"/"+	TargetNoOfLevelEnemies.ToString();
		Debug.Log ("Player Health" + Constants.PlayerHealth);
		// With playerTotalHealth 100, flashes start once health drops below 50; the time guard
		// stops them once the wave has run out.
		if ((Constants.PlayerHealth < Constants.playerTotalHealth / 2f)&&(Constants.TimeForWave>0.5)) {
			if (BloodScreenTimer.Toggle ()) {
				// No flash during the slow-motion kill camera.
				if(!Constants.isGameSlow){
				ShowBloodShot ();
				}
				Debug.Log ("Firing bullet new ");
			}
		}			
		// Completion is tested before game over, so a final kill on the same frame wins;
		// IsLevelCompleted keeps the coroutine from starting twice.
		if ((Constants.PlayerHealth > 0) && (Constants.IsLevelCompleted == false) && (NoOfEnemiesDestroyed == TargetNoOfLevelEnemies))
		{
			Debug.Log ("Inside level completion checker");
			Constants.IsLevelCompleted = true;
				StartCoroutine (Levelcompletion ());
		} 
		else if ((Constants.PlayerHealth <= 0) || (Constants.TimeForWave <= 0.5f)) {
			// The condition stays true on later frames, so the flag makes GameOver run once.
			if (Constants.isGameOver == false) {
				Constants.isGameOver = true;
				GameOver ();
			}
		}
	}

	public void InitializeGameValues(){
	
		Constants.PlayerHealth = Constants.playerTotalHealth;
		Constants.isGameOver = false;
		Constants.isGamePaused = false;
		Constants.IsLevelCompleted = false;

		// Hard-coded, so any Inspector value is replaced.
		TargetNoOfLevelEnemies = 10;
		NoOfEnemiesDestroyed = 0;
	}
	void OnEnable(){
		// The events are static and outlive this object, so the handlers must be removed in
		// OnDisable to stop calls after the scene unloads.
		EventBroadcaster.EnemySoldierDestroyedEventMsg += EnemyDestroyed;
		EventBroadcaster.EnemySoldier2DestroyedEventMsg += EnemySoldier2Destroyed;
	
	}

	void OnDisable(){
		EventBroadcaster.EnemySoldierDestroyedEventMsg -= EnemyDestroyed;
		EventBroadcaster.EnemySoldier2DestroyedEventMsg -= EnemySoldier2Destroyed;
	}

	/// <summary>
	/// Each kill queues one replacement while fewer than the target have been spawned; soldiercount
	/// starts at 2 for the soldiers already in the scene and counts each spawn when it is queued, so
	/// kills within the 10-second wait cannot queue spawns past the target.
	/// </summary>
	public void EnemyDestroyed(){
		NoOfEnemiesDestroyed++;
		if (soldiercount < TargetNoOfLevelEnemies) {
			StartCoroutine (CreateNewSoldier());			
		}		
		Debug.Log ("Enemies Destroyed  =" + NoOfEnemiesDestroyed);
	
	}
	public void EnemySoldier2Destroyed(){

		NoOfEnemiesDestroyed++;
		if (soldiercount < TargetNoOfLevelEnemies) {
			StartCoroutine (CreateNewSoldier2());			
		}		
		Debug.Log ("Enemies Destroyed  =" + NoOfEnemiesDestroyed);

	}
	public void GamePaused(){

		LeadBoltWrapper.LoadInterstitial ();

		Constants.isGamePaused = true;
		GamePausedLayer.SetActive (true);
		// At time scale 0 the wave clock, WaitForSeconds coroutines and scaled tweens all stop.
		Time.timeScale = 0 ;
	}
	public void GameResume(){
		Debug.Log("Yahan Aya ha ");	
		Constants.isGamePaused = false;
		GamePausedLayer.SetActive (false);
		Time.timeScale = 1 ;

	}
	public void GameReload(){
		Debug.Log ("Game Over Relaod");
		Application.LoadLevel ("Level1");
		Constants.isGameOver = false;
	}
	public void GoToMainMenu(){
		Constants.isGameOver = false;
		Application.LoadLevel ("MainMenuScene");	
	}
	private void ShowBloodShot(){
		onScreenBlood.SetActive (true);
		// Snaps alpha to 0, fades in to 1 over 0.2 s after 0.1 s, then fades out after 0.6 s with
		// iTween's default duration.
		iTween.FadeTo (onScreenBlood, iTween.Hash ("alpha", 0, "time",0));
		iTween.FadeTo (onScreenBlood, iTween.Hash ("alpha", 1, "oncompletetarget", gameObject, "delay", 0.1, "time",0.2));
		iTween.FadeTo (onScreenBlood, iTween.Hash ("alpha", 0, "oncompletetarget", gameObject, "delay", 0.6));
	}
	private Timer CreateTimer(float delay_){
		GameObject _timerObject = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer _timer = _timerObject.GetComponent<Timer>();
		_timer.SetTimeDuration(delay_);
		return _timer;
	}
	IEnumerator Levelcompletion(){

		LeadBoltWrapper.LoadInterstitial ();
		// Unlocks only when this is the highest unlocked level: unlocked 1 becomes 2, but a replay
		// with 2 unlocked leaves it at 2.
		if (Constants.LevelCount == PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED)) {

			PlayerPrefs.SetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED, PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED) + 1);
		}

		ZoomLayer.SetActive (false);	

		yield return new WaitForSeconds (1f);
		StartNewLevel ();
	}
	IEnumerator CreateNewSoldier2(){

		soldiercount++;
		yield return new WaitForSeconds(10f);	
		Instantiate(Soldier2prefab);
		}
	IEnumerator CreateNewSoldier(){

		soldiercount++;
		yield return new WaitForSeconds(10f);	
		Instantiate(SoldierPrefab);
	}
	void StartNewLevel(){
		StartNewWaveAnimation ();
	}
	public void StartNewWaveAnimation()
	{
		GameObject _levelCompleteLayer = GameObject.Find ("LevelCompleteLayer");
		// After 1.2 s the layer moves 6 units down, then iTween calls StopGame on this object,
		// which freezes time.
		iTween.MoveBy(_levelCompleteLayer,iTween.Hash("y", -6f, "easeType", "easeInOutExpo", "loopType", "none" ,"delay",1.2f,"oncomplete", "StopGame","oncompletetarget",gameObject));
	}
	public void ContinueGamewithNewMission(){
		Application.LoadLevel ("Level2");	
	}
	public void StopGame(){
		Constants.isGamePaused = true;
		Time.timeScale = 0;
	}
	public void GameOver(){

		LeadBoltWrapper.LoadInterstitial ();

		onScreenBlood.SetActive (true);
		// Freezing time also stalls pending respawn coroutines.
		Time.timeScale = 0;
		Constants.isGameOver = true;
		GameOverLayer.SetActive (true);
	}
}
