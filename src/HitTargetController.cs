/*
 * Shows a falling hit marker. Start tints its three images with the colour from setColor and plays
 * a sound. It then tweens down to local y -366 at 360 units per second, e.g. about 1.02 s from y
 * 0. Finally it shows the end image and destroys itself 2 s later. startDropping shows the start
 * image and optionally drifts it left; 0.1 s later falldown swaps in the dropping image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HitTargetController : MonoBehaviour {
    public Image startImage;
    public Image droppingImage;
    public Image endImage;

    private Color color;

    private int endY = -366;
	// Use this for initialization
	void Start () {
	    startImage.color = droppingImage.color = endImage.color = color;
	    AudioManager.getInstance().playSound("炮弹音");
	    transform.DOLocalMoveY(endY, (transform.localPosition.y - endY) / 360).SetEase(Ease.Linear).OnComplete(() => {
	        droppingImage.enabled = false;
	        endImage.enabled = true;
	        Destroy(transform.gameObject, 2f);
	    });
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Must run before Start, which applies the colour only once.
    /// </summary>
    public HitTargetController setColor(Color color){
        this.color = color;
        return this;
    }

    public void startDropping(bool targetMove = true){
        if(targetMove)
            GetComponent<Rigidbody2D>().velocity = new Vector2(-150, 0F);
        startImage.enabled = true;
        Invoke("falldown", 0.1f);
    }

    public void falldown(){
        startImage.enabled = false;
        droppingImage.enabled = true;
    }

    public void OnTriggerEnter2D(Collider2D collider){
    }
}
