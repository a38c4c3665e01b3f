/// <summary>
/// Game-wide settings and the state that the level controllers, the gun and the health bar share.
/// </summary>
public static class Constants {

	public static float playerTotalHealth = 100f;
	public static float PlayerHealth = playerTotalHealth;
	// One soldier bullet takes a tenth of the total health.
	public static float SoldierBulletHitPlayerHealthFactor = 10f;
	// One sniper shot kills a soldier.
	public static float PlayerBulletFactorSniperGun = 100f;
	public static float SniperGunReload = 1f;
	public static bool isGameOver;
	public static bool isGamePaused;
	public static bool isGameSlow;
	public static bool IsLevelCompleted;
	public static float TimeForWave;
	public static int LevelCount;

	public const string PLAYER_PREF_FIRINGSTART = "FiringStart";
	public const string PLAYER_PREF_LEVELS_UNLOCKED = "LevelsUnlocked";
}
