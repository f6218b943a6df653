/*
 * Shows the end-of-round panel with a message: reason 0 means time ran out, any other reason means
 * lost water, and a win shows its stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndPanel : MonoBehaviour {
	public Text lb_message;

	public void Endgame(int reason) {
		Show(reason == 0 ? "Time is up!" : "The water is lost!");
	}

	public void ShowWin(int stars) {
		Show("You win! Stars: " + stars);
	}

	void Show(string message) {
		lb_message.text = message;
		gameObject.SetActive(true);
	}
}
