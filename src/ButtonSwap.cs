using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that shows its state by swapping the sprite of its Image.
/// </summary>
public class ButtonSwap : MonoBehaviour {
	public Sprite normalSprite;
	public Sprite activeSprite;
	public Sprite selectSprite;

	public void active(){
		swap(activeSprite);
	}

	public void deactive(){
		swap(normalSprite);
	}

	public void select(){
		swap(selectSprite);
	}

	void swap(Sprite sprite){
		Image image = GetComponent<Image>();
		if(image!=null){
			image.sprite = sprite;
		}
	}
}
