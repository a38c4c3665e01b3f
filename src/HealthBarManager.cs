using UnityEngine;

/// <summary>
/// Shrinks the bar's x scale by one bullet's share of total health on each hit and restores full
/// size when health is reset.
/// </summary>
public class HealthBarManager : MonoBehaviour {
	private Renderer renderer;
	private ENEMY_TYPE enemyType;

	// Use this for initialization
	void Start () {
		renderer = gameObject.GetComponent<Renderer>();	
	}
	void OnEnable(){
		EventBroadcaster.SoldierBulletCollidingPlayerEvent += ManageHealthBarSoldierBullet;
		Debug.Log ("On enable SoldierBulletCollidingPlayerEvent");
	}
	void OnDestroy(){
		EventBroadcaster.SoldierBulletCollidingPlayerEvent -= ManageHealthBarSoldierBullet;
	}
	// Update is called once per frame
	void Update () {
		if (Constants.PlayerHealth==Constants.playerTotalHealth) {
			gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		}
	}
	void ManageHealthBarSoldierBullet(){
		enemyType = ENEMY_TYPE.ENEMY_SOLDIER;
		ManageHealthBar ();
	}
	public void ManageHealthBar(){
		Debug.Log ("Coming Here");
		float _healthLoss=0f;
		// Loss is a fraction of full width, e.g. a factor of 10 against 100 health removes 0.1 per
		// hit.
		_healthLoss=(Constants.SoldierBulletHitPlayerHealthFactor / Constants.playerTotalHealth);
		// A destroyed Unity object tests false, so this checks that it still exists before touching it.
		if (gameObject) {
			if (Constants.isGameOver == false) {
					
				gameObject.transform.localScale +=  new Vector3 (-_healthLoss, 0f, 0f);

			} else {
				gameObject.SetActive (false);
			}		
		}
	}
}
