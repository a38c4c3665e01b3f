using UnityEngine;

/// <summary>
/// The component on prefab_timer: Toggle is true at most once per duration of game time, so it
/// stands still while time is frozen.
/// </summary>
public class Timer : MonoBehaviour {

	public float TimeDuration;
	private float elapsed;
	private bool running;

	public void SetTimeDuration (float duration) {
		TimeDuration = duration;
	}
	public void StartTimer () {
		elapsed = 0f;
		running = true;
	}
	void Update () {
		if (running) {
			elapsed += Time.deltaTime;
		}
	}
	public bool Toggle () {
		if (!running || elapsed < TimeDuration) {
			return false;
		}
		elapsed = 0f;
		return true;
	}
}
