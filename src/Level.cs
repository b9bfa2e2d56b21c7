using UnityEngine;

public class Level : MonoBehaviour {

	public Transform lockSprite;
	/// <summary>
	/// Hides the lock sprite; there is no call to show it again.
	/// </summary>
	public void unlock(){
		lockSprite.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
