/*
 * Awake shows one of two tips, chosen at random because the integer Random.Range excludes its
 * maximum, and empties the bar. setProgress writes the value into the image's fillAmount.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
	public Text text;
	public Image progress;
	string[] texts = new string[]{"Tip:升级英雄可以提升战力","Tip:购买防护罩可以抵御攻击"};
	// Use this for initialization
	void Awake () {
		if(text!=null){
			text.text = texts[Random.Range(0,texts.Length)];
		}

		setProgress(0);

	}

	public void setProgress(float percent){
		percent = Mathf.Min(100,percent);
		if(progress!=null){
			progress.fillAmount = percent;
		}
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
