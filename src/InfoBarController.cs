using UnityEngine;

/// <summary>
/// Has no behaviour of its own beyond sitting on the info bar object.
/// </summary>
public class InfoBarController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
