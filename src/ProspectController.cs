using DG.Tweening;
using UnityEngine;

public class ProspectController : MonoBehaviour {
	public GameObject backgroud;
	private bool isStart;
	private float stepX = 150;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Marks the scenery as started by raising isStart.
	/// </summary>
	public void moveStart(){
		isStart = true;
	}

}
