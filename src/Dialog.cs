using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pop-up with a message, an optional cost line and OK, cancel and back buttons.
/// </summary>
public class Dialog : MonoBehaviour {
	public Navigator navigator;
	public Text text;
	public Text textCost;
	public Transform okButton;
	public Transform cancelButton;
	public Transform backButton;

	/// <summary>
	/// Shows the dialog with its navigator taking the keys.
	/// </summary>
	public void showDialog(){
		gameObject.SetActive(true);
		navigator.isActive = true;
	}
}
