/*
 * A popup whose Text shows a fixed purchase success or failure message, or any given text, and
 * which destroys its own GameObject on remove.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour {
	public Text text;
	public void remove(){
		Object.Destroy(this.gameObject);
	}
	public void showOK(){
		text.text = "购买成功";
	}

	public void showFail(){
		text.text = "购买失败";
	}

	public void showText(string text){
		this.text.text = text;
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
