/*
 * Drives level 2 with the same per-frame flow as level 1, but with a 300-second wave and 25 kills
 * to win. It spawns one soldier of each type on entry, and each kill queues a delayed replacement
 * of the same type up to the target. It reads and writes the same static flags in Constants and
 * the same unlock preference. Reloading restarts Level2, and continuing loads Level3.
 */
using UnityEngine;
using System.Collections;

public class Level2GameControllerScript : MonoBehaviour {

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
		// Ending at 0.5 or less gives about 299.5 seconds of scaled time.
		Constants.TimeForWave = 300f;
		Debug.Log ("Time is" + Constants.TimeForWave);
		// Set to 1 at once, the value the sniper's Fire writes on the first shot; level 1 sets it
		// to 0 instead.
		PlayerPrefs.SetInt (Constants.PLAYER_PREF_FIRINGSTART,1);
		Constants.LevelCount = 2;
		// These two spawns match soldiercount's starting value of 2.
		Instantiate(SoldierPrefab);
		Instantiate(Soldier2prefab);
		// A time scale of 0 from the last scene's pause or game over carries over the load, so it
		// is reset here.
		Time.timeScale = 1f;
		onScreenBlood.SetActive(false);
		BloodScreenTimer = CreateTimer (3f);
		BloodScreenTimer.StartTimer();
		InitializeGameValues ();
	}
	void Update(){
		Constants.TimeForWave -= Time.deltaTime;
		// Shows kills over target, such as 3/25.
		EnemiesKillsText.text = NoOfEnemiesDestroyed.ToString() +"/"+	TargetNoOfLevelEnemies.ToString();
		Debug.Log ("Player Health" + Constants.PlayerHealth);
		if ((Constants.PlayerHealth < Constants.playerTotalHealth / 2f)&&(Constants.TimeForWave>0.5)) {
			if (BloodScreenTimer.Toggle ()) {
				if(!Constants.isGameSlow){
				ShowBloodShot ();
				}
				Debug.Log ("Firing bullet new ");
			}
		}			
		// Completion is tested first, so a final kill on the frame health runs out still
		// completes; the flag starts the coroutine only once.
		if ((Constants.PlayerHealth > 0) && (Constants.IsLevelCompleted == false) && (NoOfEnemiesDestroyed == TargetNoOfLevelEnemies))
		{
			Debug.Log ("Inside level completion checker");
			Constants.IsLevelCompleted = true;
			StartCoroutine (Levelcompletion ());
		} 
		else if ((Constants.PlayerHealth <= 0) || (Constants.TimeForWave <= 0.5f)) {
			// Without this flag, GameOver would run on every later frame.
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
				
		// Replaces any Inspector value.
		TargetNoOfLevelEnemies = 25;
		NoOfEnemiesDestroyed = 0;
	}
	void OnEnable(){
		// Static events outlive this object, so they are removed again in OnDisable.
		EventBroadcaster.EnemySoldierDestroyedEventMsg += EnemyDestroyed;
		EventBroadcaster.EnemySoldier2DestroyedEventMsg += EnemySoldier2Destroyed;
		
	}
	
	void OnDisable(){
		EventBroadcaster.EnemySoldierDestroyedEventMsg -= EnemyDestroyed;
		EventBroadcaster.EnemySoldier2DestroyedEventMsg -= EnemySoldier2Destroyed;
	}
	
	public void EnemyDestroyed(){
		NoOfEnemiesDestroyed++;
		// A replacement is queued per kill while fewer than 25 have been spawned; the count rises
		// when it is queued, not after the 10-second wait.
		if (soldiercount < TargetNoOfLevelEnemies) {
			StartCoroutine (CreateNewSoldier());			
		}		
		Debug.Log ("Enemies Destroyed  =" + NoOfEnemiesDestroyed);
		
	}
	/// <summary>
	/// A Soldier2 kill queues a Soldier2, so each type replaces itself.
	/// </summary>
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
		Time.timeScale = 0 ;
	}
	public void GameResume(){
		Debug.Log("Yahan Aya ha ");	
		Constants.isGamePaused = false;
		GamePausedLayer.SetActive (false);
		Time.timeScale = 1 ;
		
	}
	public void GameReload(){
		// The flag is cleared before the load so the new scene starts without game over.
		Constants.isGameOver = false;
		Application.LoadLevel ("Level2");

	}
	public void GoToMainMenu(){
		Constants.isGameOver = false;
		Application.LoadLevel ("MainMenuScene");	
	}
	private void ShowBloodShot(){
		onScreenBlood.SetActive (true);
		// Snaps alpha to 0, fades in over 0.2 s after 0.1 s, then fades out after 0.6 s.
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
		// Unlocks only from the highest level: with LevelCount 2, unlocked 2 becomes 3, while 3
		// stays 3.
		if (Constants.LevelCount == PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED)) {
			
			PlayerPrefs.SetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED, PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED) + 1);
		}
		ZoomLayer.SetActive (false);	
		
		yield return new WaitForSeconds (1f);
		StartNewLevel ();
	}
	void StartNewLevel(){
		StartNewWaveAnimation ();
	}
	public void StartNewWaveAnimation()
	{
		GameObject _levelCompleteLayer = GameObject.Find ("LevelCompleteLayer");
		// After 1.2 s the layer moves 6 units down, then StopGame freezes time.
		iTween.MoveBy(_levelCompleteLayer,iTween.Hash("y", -6f, "easeType", "easeInOutExpo", "loopType", "none" ,"delay",1.2f,"oncomplete", "StopGame","oncompletetarget",gameObject));
	}
	public void ContinueGamewithNewMission(){
		Application.LoadLevel ("Level3");	
	}
	public void StopGame(){
		Constants.isGamePaused = true;
		Time.timeScale = 0;
	}
	public void GameOver(){
		LeadBoltWrapper.LoadInterstitial ();
		onScreenBlood.SetActive (true);
		// Freezing time also stops the wave clock and pending respawns.
		Time.timeScale = 0;
		Constants.isGameOver = true;
		GameOverLayer.SetActive (true);
	}
	IEnumerator CreateNewSoldier2(){		
		// Counted before the wait, so kills during the 10 seconds cannot push spawns past 25.
		soldiercount++;
		yield return new WaitForSeconds(10f);	
		Instantiate(Soldier2prefab);
	}
	IEnumerator CreateNewSoldier(){		
		soldiercount++;
		yield return new WaitForSeconds(10f);	
		Instantiate(SoldierPrefab);
	}
}
