/// <summary>
/// The game's events: a soldier bullet hitting the player, and each soldier type's death.
/// </summary>
public static class EventBroadcaster {

	public delegate void GameEvent ();
	public static event GameEvent SoldierBulletCollidingPlayerEvent;
	public static event GameEvent EnemySoldierDestroyedEventMsg;
	public static event GameEvent EnemySoldier2DestroyedEventMsg;

	public static void SoldierBulletCollidingPlayer () {
		if (SoldierBulletCollidingPlayerEvent != null) SoldierBulletCollidingPlayerEvent ();
	}
	public static void EnemySoldierDestroyed () {
		if (EnemySoldierDestroyedEventMsg != null) EnemySoldierDestroyedEventMsg ();
	}
	public static void EnemySoldier2Destroyed () {
		if (EnemySoldier2DestroyedEventMsg != null) EnemySoldier2DestroyedEventMsg ();
	}
}

public enum ENEMY_TYPE {
	ENEMY_SOLDIER
}
