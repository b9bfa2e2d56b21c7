/*
 * Runs a timed boss fight that starts by stopping the music, then enters either at once or after a
 * laugh sound, sliding in to x=330 and bobbing vertically. On arrival it sets hp from the level
 * and arms a 30-second timeout, plus an optional 10-second powerMecha call. While damaged is true,
 * bullets and skills lower hp and refresh the health bar, and reaching zero cancels the timers and
 * sends the boss off to the right. If the timeout fires first, the boss fires three shots and
 * leaves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class BossController : MonoBehaviour {

	// Use this for initialization
	void Start () {

		AudioManager.getInstance().stopMusic();

		System.Action enter=()=>{
			AudioManager.getInstance().playMusicByName("boss背景音2",true);

			this.transform.DOLocalMoveX(330f,2f,true).OnComplete(delegate() {

				shake();
				// shake() has already started with the default 1 s, so the first leg to y=200
				// takes 1 s and every later swing takes 2 s.
				shakeDuring = 2f;
				damaged = true;

                Debug.Log("goLevel: "+Game.goLevel);
                // With cycleRate 1, level 0 gives 7000 hp and level 3 gives 3000. perSlideHp keeps
                // that starting value as the bar's full scale.
                if(Game.goLevel == 0){
				    hp = 7000 * GameController.gameManager.cycleRate;
                }else{
                    hp = Game.goLevel * 1000 * GameController.gameManager.cycleRate;
                }
                perSlideHp = hp;

				Invoke("damagedFailed",30f);
                if(Game.bossTipSelectDefault){
                    Invoke("powerMecha",10f);
                }
				updateBloodSlide();

                GameController.gameManager.warning.SetActive(false);
			});

		};


		if(GameController.gameManager.bossSound){
			Debug.Log("boss start");
			enter();
			AudioManager.getInstance().playSound("BOSS出现");
		}else{
			AudioManager.getInstance().playSound("哈哈哈",enter);
		}


	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D collider){

		// Hits are ignored before the entry tween finishes, during a skill stun and after defeat.
		if(!damaged)return;

		if(collider.tag == "Bullet"){

			ani.SetTrigger("damage");
			bulletController bc = collider.gameObject.GetComponent<bulletController>();

			hp -= Game.realDamage;
			bc.hitTarget(this.transform,true);
			
			AudioManager.getInstance().playSound("BOSS受攻击");

			updateBloodSlide();
			checkDamaged();

		}else if(collider.tag == "Skill" || collider.tag == "Skill_1"){

			// Disabling the collider and clearing damaged blocks further hits until flash
			// re-enables both three seconds later.
			bossCollider.enabled =false;
			ani.SetBool("skilled",true);
			ani.SetTrigger("skill");
			damaged = false;
			Invoke("flash",3f);

            // Level 0 takes 1000, level 1 takes 850, level 2 takes 900, and level 3 takes
            // 3*100+100 = 400.
            if(Game.goLevel == 0){
			    hp-=1000;
            }else if(Game.goLevel == 1){
                hp-=1000 * 0.85f ;
            }else if(Game.goLevel == 2){
                hp-=1000 * 0.9f ;
            }else{
                hp-=(Game.goLevel * 100 + 100);
            }

			AudioManager.getInstance().playSound("BOSS受攻击");

			updateBloodSlide();
			checkDamaged();
		}
	}


	public void createDestory(){
		GameObject go = GameObject.Instantiate(destoryObj,this.transform.position,Quaternion.identity) as GameObject;
		go.transform.SetParent(this.transform.parent);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = this.transform.localPosition;

		Destroy(go,0.333f);
	}

	public void shake(){
		// Each leg targets ±200 on y and flips directY on completion, so the boss keeps bobbing
		// until DOKill stops the chain.
		this.transform.DOLocalMoveY(directY * 200f,shakeDuring).SetEase(Ease.Linear).OnComplete(delegate() {
			directY = -directY;
			shake();
		});
	}

	public void flash(){
		ani.SetBool("skilled",false);
		bossCollider.enabled = true;
		damaged = true;
	}

	int shootingTimes = 0;

	public void shooting(){
		shootingTimes ++;
		GameObject go = GameObject.Instantiate(skillPref) as GameObject;
		go.transform.localScale = Vector3.one;
		go.transform.position = this.transform.position;

		go.transform.SetParent(this.transform.parent);

		go.transform.DOLocalMoveX(-700f,2f).SetEase(Ease.Linear).OnComplete(delegate() {
			Destroy(go);
		});

		//3次攻击
		if(shootingTimes == 3){
			// The third shot ends the fight: the repeating shots stop, the manager's boss counters
			// reset and the boss moves off to the right.
			CancelInvoke("shooting");
			GameController.gameManager.hasBoss = false;
			GameController.gameManager.createdCount = 0;

			this.ani.SetBool("attacking",false);
			this.transform.DOKill();
			
			this.transform.DOLocalMoveX(720f,2f).SetEase(Ease.Linear).OnComplete(delegate() {
				Destroy(this.gameObject);

				GameController.gameManager.resetGround();
				AudioManager.getInstance().stopMusic().playCurSceneMusic();
			});
		}
	}

	//伤害未得手
	public void damagedFailed(){
		damaged = false;
		// A skill hit within the last three seconds must not restore damage during the attack.
		CancelInvoke("flash");
		ani.SetBool("skilled",false);
		AudioManager.getInstance().playSound("暴浆升龙拳");

		this.ani.SetBool("attacking",true);
		this.ani.SetTrigger("attack");
		// Shots start 3 s after the attack begins, then repeat every second until the third one
		// cancels them.
		this.InvokeRepeating("shooting",3f,1f);

		GameController.gameManager.crossPer = GameController.WITHOUT_WARNING;


	}

	public GameObject destoryObj;
	public Rigidbody2D rigibody;
	public Collider2D bossCollider;

	private float hp = 8000f;
	private int directY = 1;
	private float shakeDuring = 1f;
	public GameObject skillPref;
	public Animator ani;
	private bool damaged = false;


	public Color[] bloodSlide;
	public Image bloodFront;
	public Image bloodBackend;
	public Text bloodText;
	static System.Action restoreMusic; 
	float perSlideHp = 1000f;

	public void checkDamaged(){

		// Cancelling both pending invokes keeps a defeated boss from attacking or calling
		// powerMecha later.
		if(hp <= 0){

			CancelInvoke("damagedFailed");
			CancelInvoke("powerMecha");

			 restoreMusic=()=>{
				AudioManager.getInstance().stopMusic().playCurSceneMusic();
			};

			GameController.gameManager.updateGUI(new System.Collections.Hashtable{
				{"Blasted",1},{"BossDied",100}
			}); 
			
			if(Game.goLevel != 7){

				// The int overload excludes 50, so 25 of the 49 possible values (25–49) pick the
				// first line.
				if(UnityEngine.Random.Range(1,50) >= 25){
					AudioManager.getInstance().playSound("我一定会回来报仇的",restoreMusic);
				}else{
					AudioManager.getInstance().playSound("我不会输的",restoreMusic);
				}

				damaged = false;

			}else{
				AudioManager.getInstance().playSound("3.被打败的台词",restoreMusic);
				damaged = false;
			}
		
			
			GameController.gameManager.hasBoss = false;
			GameController.gameManager.createdCount = 0;

			if(Game.goLevel == 1){
				GameController.gameManager.crossPer = 20;
			}else if(Game.goLevel == 2){
				GameController.gameManager.crossPer = 30;
			}else{
				GameController.gameManager.crossPer = 50;
			}

			Debug.Log("boss 逃走");
			
			this.transform.DOKill();

			// SetUpdate(true) runs the exit on unscaled time, so it completes even while
			// Time.timeScale is 0.
			this.transform.DOLocalMoveX(1080f,2f,false).SetEase(Ease.Linear).OnComplete(delegate() {

				GameController.gameManager.destroyAllRoadBlock();
				GameController.gameManager.delayNext();

				Destroy(this.gameObject);
			}).SetUpdate(true);
		}



	}


	public void powerMecha(){

		GameController.gameManager.powerMecha();


	}

	//刷新血条
	void updateBloodSlide(){
		this.bloodFront.color = bloodSlide[0];
		this.bloodBackend.color = new Color(0f,0f,0f,0f);


		// Fill is remaining hp over starting hp: a start of 3000 hp after 1500 damage gives 0.5.
		this.bloodFront.DOFillAmount(hp / perSlideHp,0.5f).SetEase(Ease.Linear).SetUpdate(true);
		bloodText.text = string.Empty;
	}
}
