using UnityEngine;
using DG.Tweening;

public class CrossController : MonoBehaviour {

    /// <summary>
    /// Set before Start runs, or the spawn position is not reported.
    /// </summary>
    public System.Action<Vector3> onStartCallback;

	void Start () {
        if(onStartCallback != null){
            onStartCallback(transform.position);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
