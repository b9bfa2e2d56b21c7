using UnityEngine;

public class FirstScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init(){

		Debug.Log("init first");
		// Runs once from Start, replacing this scene with the scene named InitScene.
		Application.LoadLevel("InitScene");
	}
	
}
