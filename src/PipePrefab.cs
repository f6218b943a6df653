/*
 * Lets a pipe remove its own object or play its water drop animation.
 */
using UnityEngine;

public class PipePrefab : MonoBehaviour {
	public void KillMe() {
		Destroy(gameObject);
	}

	public void ShowWaterDrop() {
		GetComponent<Animator>().Play("WaterDrop");
	}
}
