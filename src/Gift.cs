using UnityEngine;

public class Gift : MonoBehaviour {

	public Transform disableSprite;
	/// <summary>
	/// Shows the disable overlay; disableSprite must be assigned.
	/// </summary>
	public void disabled(){
		disableSprite.gameObject.SetActive(true);
	}

	public void enabled(){
		disableSprite.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
