using UnityEngine;

/// <summary>
/// The second soldier type: it fights as a CivilFighter, but its death counts as an
/// EnemySoldier2DestroyedEventMsg.
/// </summary>
public class EnemySoldier2Script : CivilFighterEnemyScript {

	protected override void InitailaizeDeath () {
		EventBroadcaster.EnemySoldier2Destroyed ();
	}
}
