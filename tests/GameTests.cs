/*
 * Drives whole games through Example.Load and Example.Command, as the console would, then checks
 * the status line, the scene's objects and the static game state after timed commands. Times in
 * commands are real seconds at 30 frames a second, so game time slows while timeScale is below 1
 * and stops while it is 0. Each test starts with a Load that replaces the scene, but static state
 * such as PlayerPrefs carries over from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game's state is static: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test plays a scene through the example, as a player would: the soldiers stand at x -5
// (CivilFighter) and x 5 (Soldier2), 50 ahead, heads at y 1.7 and bodies at y 1; the wall behind.
public class GameTests {

	/// <summary>
	/// The body points at y 1 fall inside the body boxes, which span y 0.1 to 1.5, and the wall
	/// point lies straight ahead between the two soldiers.
	/// </summary>
	const string Wall = "aim 0 1.7 50", FighterHead = "aim -5 1.7 50", FighterBody = "aim -5 1 50", Soldier2Body = "aim 5 1 50";

	public GameTests () {
		Console.SetError (TextWriter.Null);
	}

	static string Play (string level, params string[] commands) {
		// A null level plays on in the scene already loaded, and the answer is the status after
		// the last command.
		string status = level == null ? null : Example.Load (level);
		foreach (string c in commands) status = Example.Command (c);
		return status;
	}

	static GameObject Find (string name) => GameObject.Find (name);
	static int Soldiers (string tag) => GameObject.FindGameObjectsWithTag (tag).Length;

	// Kills come 4.5 and 6 s apart, each while the other soldier's replacement is queued; after all
	// kills but the last, only the last soldier may stand.
	static void Clear (string level, int target) {
		Play (level, "wait 1");
		// Even k shoots the CivilFighter and waits 4.5 s, odd k the Soldier2 and waits 6 s; with a
		// target of 10 the ninth kill is a CivilFighter, so the last shot goes to the Soldier2.
		for (int k = 0; k < target - 1; k++) Play (null, k % 2 == 0 ? FighterBody : Soldier2Body, "fire", k % 2 == 0 ? "wait 4.5" : "wait 6");
		Assert.Matches ("kills " + (target - 1) + "/" + target + " .* soldiers 1 ", Play (null, "wait 11"));
		Assert.Matches ("kills " + target + "/" + target + " .* soldiers 0 ", Play (null, target % 2 == 0 ? Soldier2Body : FighterBody, "fire", "wait 4"));
	}

	[Fact]
	public void GameOverAtZeroHealthHidesTheBarOnTheNextHit () {
		int ads = LeadBoltWrapper.InterstitialsRequested;
		// The wall shot starts the firing, and by 4.5 s each soldier has hit once, so health is
		// 100 - 2 × 10 = 80 and the bar's x scale is 0.8.
		Play ("Level1", "wait 1", Wall, "fire", "wait 4.5");
		Assert.Equal (0.8f, Find ("HealthBar").transform.localScale.x, 3);
		// At 21 s each soldier has hit at 4, 8, 12, 16 and 20 s, so ten hits of 10 leave 0.
		Play (null, "wait 16.5");
		Assert.Equal (0f, Constants.PlayerHealth);
		Assert.True (Constants.isGameOver);
		Assert.Equal (0f, Time.timeScale);
		Assert.NotNull (Find ("GameOverLayer"));
		Assert.NotNull (Find ("onScreenBlood"));
		Assert.Equal (ads + 1, LeadBoltWrapper.InterstitialsRequested);
		EventBroadcaster.SoldierBulletCollidingPlayer ();
		Assert.Null (Find ("HealthBar"));
	}

	[Fact]
	public void TheWaveClockRunningOutEndsTheGame () {
		Play ("Level1", "wait 239");
		Assert.False (Constants.isGameOver);
		Play (null, "wait 1");
		Assert.True (Constants.isGameOver);
		Assert.NotNull (Find ("GameOverLayer"));
	}

	[Fact]
	public void Level1StartsClean () {
		Constants.IsLevelCompleted = Constants.isGameOver = Constants.isGamePaused = true;
		Constants.PlayerHealth = 0;
		string status = Play ("Level1");
		Assert.Contains ("kills 0/10 | health 100 |", status);
		Assert.False (Constants.IsLevelCompleted || Constants.isGameOver || Constants.isGamePaused);
		Assert.Equal (240f, Constants.TimeForWave, 0);
		Assert.Equal (0, PlayerPrefs.GetInt (Constants.PLAYER_PREF_FIRINGSTART));
		Assert.Null (Find ("onScreenBlood"));
	}

	[Fact]
	public void AKillIsCountedAndItsTypeReplaced () {
		Assert.Contains ("kills 1/10", Play ("Level1", "wait 1", FighterBody, "fire", "wait 5.1"));
		Assert.Equal (0, Soldiers ("EnemySoldier1"));
		// The body lasts 5 s, and a new CivilFighter appears between 9.9 and 10.1 s after the
		// shot.
		Play (null, "wait 4.8");
		Assert.Equal (0, Soldiers ("EnemySoldier1"));
		Play (null, "wait 0.2");
		Assert.Equal (1, Soldiers ("EnemySoldier1"));
		Assert.Equal (1, Soldiers ("EnemySoldier"));
	}

	// The number of blood flashes begun within the seconds played.
	static int Flashes (float seconds, params string[] first) {
		Play (null, first);
		int flashes = 0;
		float alpha = 1;
		// Each "wait 0" steps one frame, so the blood alpha is read every frame; an absent blood
		// object reads as 1, and a flash counts when the alpha rises from 0.
		for (int i = 0; i < seconds * 30; i++) {
			Play (null, "wait 0");
			float now = Find ("onScreenBlood")?.GetComponent<Renderer> ().material.color.a ?? 1;
			if (now > alpha && alpha == 0) flashes++;
			alpha = now;
		}
		return flashes;
	}

	[Fact]
	public void BloodFlashesAtMostOnceIn3SecondsBelowHalfHealthAndNotInSlowMotion () {
		Play ("Level1", "wait 1", Wall, "fire");
		// Hits at 4 and 8 s leave 60, which is not below half, so there is no flash; the 12 s hit
		// then takes health to 40.
		Assert.Equal (0, Flashes (11.5f));
		Assert.Equal (3, Flashes (7.9f));
		Play ("Level1", "wait 1", Wall, "fire", "wait 14.3");
		// Health is 40 when the head shot slows time, and only one flash is expected in the next 7
		// s.
		Assert.Equal (1, Flashes (7f, FighterHead, "fire"));
	}

	[Fact]
	public void ClearingLevel1UnlocksLevel2OnceAndLevel2CompletesAfterIt () {
		PlayerPrefs.SetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED, 0);
		int ads = LeadBoltWrapper.InterstitialsRequested;
		Clear ("Level1", 10);
		Assert.Equal (2, PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED));
		Assert.Equal (ads + 1, LeadBoltWrapper.InterstitialsRequested);
		Assert.Null (Find ("ZoomLayer"));
		Assert.Equal (0f, Find ("LevelCompleteLayer").transform.position.y, 3);
		Assert.Equal (0f, Time.timeScale);
		Clear ("Level1", 10);
		Assert.Equal (2, PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED));
		Clear ("Level2", 25);
		Assert.Equal (3, PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED));
	}

	[Fact]
	public void PauseFreezesTheGameAndResumeRestoresIt () {
		int ads = LeadBoltWrapper.InterstitialsRequested;
		// Two paused seconds leave the 240 s wave clock untouched.
		Play ("Level1", "pause", "wait 2");
		Assert.Equal (ads + 1, LeadBoltWrapper.InterstitialsRequested);
		Assert.NotNull (Find ("GamePausedLayer"));
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (240f, Constants.TimeForWave, 0);
		Play (null, "resume");
		Assert.Null (Find ("GamePausedLayer"));
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void ButtonsLoadTheirScenes () {
		Assert.StartsWith ("Level1 | kills 0/10", Play ("Level1", "wait 1", "retry"));
		Assert.Equal ("MainMenuScene loaded (not part of this code)", Play ("Level1", "menu"));
		Assert.StartsWith ("Level2", Play ("Level1", "next"));
		Assert.StartsWith ("Level2 | kills 0/25", Play ("Level2", "retry"));
		Assert.Equal ("Level3 loaded (not part of this code)", Play ("Level2", "next"));
	}

	[Fact]
	public void Level2StartsWithBothSoldiersFiring () {
		Assert.Contains ("kills 0/25 | health 100 | wave 300.0 s", Play ("Level2"));
		Assert.Equal (1, Soldiers ("EnemySoldier1"));
		Assert.Equal (1, Soldiers ("EnemySoldier"));
		Play (null, "wait 4.5");
		// Each soldier has hit once in 4.5 s, so health is 100 - 20 = 80 and the clock reads 300 -
		// 4.5 = 295.5.
		Assert.Equal (80f, Constants.PlayerHealth);
		Assert.Equal (295.5f, Constants.TimeForWave, 1);
		Play (null, "wait 16");
		Assert.Equal (0f, Constants.PlayerHealth);
		Assert.NotNull (Find ("GameOverLayer"));
	}

	[Fact]
	public void FireLeavesAShotOnceASecondWithItsSoundsAndBolt () {
		Play ("Level1", "wait 1", Wall, "fire");
		List<AudioClip> played = Find ("SoundManager").GetComponent<AudioSource> ().played;
		Assert.Equal (1, PlayerPrefs.GetInt (Constants.PLAYER_PREF_FIRINGSTART));
		Assert.True (Find ("CivilFighter(Clone)").GetComponent<CivilFighterEnemyScript> ().isStartFiring);
		Assert.True (Find ("Soldier2(Clone)").GetComponent<EnemySoldier2Script> ().isStartFiring);
		Assert.Equal ("Shoot", Find ("Main Camera").GetComponent<Animation> ().playing);
		Assert.Equal (new[] { "SniperGun" }, played.ConvertAll (c => c.name));
		// Half a second after the first shot the gun is still reloading, so this fire plays no
		// sound and kills no one.
		Play (null, "wait 0.5", FighterBody, "fire");
		Assert.Single (played);
		Assert.Equal (2, Soldiers ("EnemySoldier1") + Soldiers ("EnemySoldier"));
		Play (null, "wait 0.6");
		Assert.Equal (new[] { "SniperGun", "Reload" }, played.ConvertAll (c => c.name));
		Assert.Equal ("Bolt", Find ("Main Camera").GetComponent<Animation> ().playing);
	}

	[Fact]
	public void HeadKillsSlowTimeAndTurnOnOneOfThreeKillCameras () {
		var cameras = new HashSet<string> ();
		// If each camera were equally likely, 40 runs would miss one of the three with a chance of
		// about 3 × (2/3)^40, under one in a million.
		for (int i = 0; i < 40; i++) {
			Play ("Level1", "wait 1", FighterHead, "fire");
			cameras.Add (GameObject.FindGameObjectsWithTag ("KillCamera") [0].name);
			Assert.Single (GameObject.FindGameObjectsWithTag ("KillCamera"));
		}
		Assert.Equal (3, cameras.Count);
		Assert.Equal (0.3f, Time.timeScale);
		Assert.Null (Find ("ZoomView"));
		Assert.Equal (0, Soldiers ("Hole"));
		// At timeScale 0.3, 3.2 s of frames is about a second of game time, and the slow motion
		// ends between 3.2 and 3.4 s.
		Play (null, "wait 3.2");
		Assert.NotNull (Find ("CivilFighter(Clone)"));
		Play (null, "wait 0.2");
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Constants.isGameSlow);
		Assert.NotNull (Find ("ZoomView"));
		Assert.Null (Find ("CivilFighter(Clone)"));
	}

	[Fact]
	public void BodyKillsStayFiveSecondsAndAreNotKilledTwice () {
		Play ("Level1", "wait 1", Soldier2Body, "fire");
		Assert.Equal (0, Soldiers ("Hole"));
		// The second fire lands on the dying body 1.1 s later and adds no kill; at 4.9 s the body
		// still stands.
		Play (null, "wait 1.1", "fire", "wait 3.8");
		Assert.Contains ("kills 1/10", Play (null, "wait 0"));
		Assert.NotNull (Find ("Soldier2(Clone)"));
		Play (null, "wait 0.3");
		Assert.Null (Find ("Soldier2(Clone)"));
	}

	[Fact]
	public void AMissLeavesTwoHolesForThreeSeconds () {
		// A miss leaves one copy of each hole prefab, and both copies are tagged Hole.
		Assert.Contains ("kills 0/10 |", Play ("Level1", "wait 1", Wall, "fire", "wait 2.9"));
		Assert.Equal (2, Soldiers ("Hole"));
		Play (null, "wait 0.2");
		Assert.Equal (0, Soldiers ("Hole"));
	}

	[Fact]
	public void SoldiersHitThePlayerOnceFiringStartsAndNotOnceDead () {
		Play ("Level1", "wait 6");
		Assert.Equal (100f, Constants.PlayerHealth);
		// The CivilFighter dies after each soldier's first hit, so only the Soldier2 hits at 8 s,
		// leaving 100 - 30 = 70.
		Play ("Level1", "wait 1", Wall, "fire", "wait 4.5", FighterBody, "fire", "wait 4");
		Assert.Equal (70f, Constants.PlayerHealth);
	}
}
