using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's state is static: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test plays a scene through the example, as a player would: the soldiers stand at x -5
// (CivilFighter) and x 5 (Soldier2), 50 ahead, heads at y 1.7 and bodies at y 1; the wall behind.
public class GameTests {

	public GameTests () {
		Console.SetError (TextWriter.Null);
	}

	static string Play (string level, params string[] commands) {
		string status = Example.Load (level);
		foreach (string c in commands) status = Example.Command (c);
		return status;
	}

	[Fact]
	public void J12_FiringSoldiersHitThePlayerUntilTheyDie () {
		Play ("Level1", "wait 1", "aim 0 1.7 50", "fire", "wait 4.5");
		Assert.Equal (80f, Constants.PlayerHealth);
		Assert.Equal (0.8f, GameObject.Find ("HealthBar").transform.localScale.x, 3);
		Play ("Level1", "wait 1", "aim 0 1.7 50", "fire", "wait 4.5", "aim -5 1 50", "fire", "wait 4");
		Assert.Equal (70f, Constants.PlayerHealth);
	}
}
