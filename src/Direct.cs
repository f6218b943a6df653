using UnityEngine;

public class Direct : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Deactivating the object also stops its Update and any coroutines running on it, until it is
	/// activated again.
	/// </summary>
	public void HideMe() {
		gameObject.SetActive(false);
	}
}
