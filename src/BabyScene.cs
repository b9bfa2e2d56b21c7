/*
 * Runs a purchase screen for six babies using two navigators: `navigator` covers the six baby
 * slots, and `actionNavigator` covers two actions, a buy button and a continue button. Activating
 * a slot opens a PayCenter payment. Its result arrives in onBought, which shows a tip and, on
 * success, unlocks that slot and bans it in the key map. Once every baby is bought, input is
 * locked and the scene moves on after 1.8 seconds. Update sends keys to dialogs first, then to
 * whichever navigator is active, and Down and Up hand focus between the two navigators.
 */
using UnityEngine;
using System.Collections;

public class BabyScene : BaseScene {

	public Navigator navigator;

	public Navigator actionNavigator;





	public BabyUtil babyUtil;

	public Transform door;


	// Use this for initialization
	void Awake () {

	}

	void Start () {
		base.Start();
		init();
	}

	void init(){

		babyUtil.init();

		DialogGlobal.setCanvas(this.transform);
		door.gameObject.SetActive(true);
		initNavigator();
	}

	/// <summary>
	/// The left-then-right pair makes the cursor pass through the key map again after the ban. Once
	/// all six are bought, every highlight is hidden instead.
	/// </summary>
	void unlockBaby(int index){

		babyUtil.setBought(index);
		navigator.keyMap.ban(index);
		Debug.Log("ban"+index);
		if(!BabyUtil.isAllBought){

			navigator.navigate(KeyCode.LeftArrow);
			navigator.navigate(KeyCode.RightArrow);
		}else{
			navigator.singleSelect.hideAll();
		}
	}

	/// <summary>
	/// Only a successful payment unlocks anything; a failure just shows the tip with the product
	/// name.
	/// </summary>
	void onBought(bool success,Product productID){

		string text = ProductConfig.getProductName(productID);

			if(success){
				DialogGlobal.dialogTips(text+"购买成功！");
			}else{
				DialogGlobal.dialogTips(text+"购买失败！");
			}

			if (success)
			{


			// Product IDs outside BUY_BABY0 to BUY_BABY5 fall to default and unlock nothing.
			switch (productID) {
				
				case Product.BUY_BABY0:
					unlockBaby(0);
					break;
				case Product.BUY_BABY1:
					unlockBaby(1);
					break;
				case Product.BUY_BABY2:
					unlockBaby(2);
					break;
				case Product.BUY_BABY3:
					unlockBaby(3);
					break;
				case Product.BUY_BABY4:
					unlockBaby(4);
					break;
				case Product.BUY_BABY5:
					unlockBaby(5); 
					break;
				default :
					break;
			}

			bool isLocked = BabyUtil.isAllBought ;
			if(isLocked){

				isLock = true;
				Invoke("goNextScene",1.8f);
			}


		}
	}
	/// <summary>
	/// Moves focus from the action bar back to the slot grid, starting on slot 0. It does nothing
	/// once every baby is bought.
	/// </summary>
	void goBuy(){
		if(!BabyUtil.isAllBought){
			actionNavigator.singleSelect.hideAll();
			actionNavigator.isActive=false;
			navigator.isActive=true;
			navigator.switchSub(0);
			navigator.navigate(KeyCode.LeftArrow);
			navigator.navigate(KeyCode.RightArrow);
		}
	}



	void initNavigator(){
		navigator.initDelegates(6);
		//单选实现
		for (int i=0; i<6; i++) {
			// A per-iteration copy is needed because every lambda would otherwise capture the one
			// shared loop variable and see 6.
			int j=i;
			navigator.setNavigatorHover(i,()=>{
			});

			// Slots bought earlier are banned from the cursor and redrawn as bought before any
			// input arrives.
			if(babyUtil.getIsBought(j)){
				navigator.keyMap.ban(j);
				babyUtil.setBought(j);
			}


			navigator.setNavigatorActive(i,()=>{

				// Enum arithmetic maps a slot to its product; with consecutive enum values, j=2
				// gives BUY_BABY2.
				Product p = Product.BUY_BABY0 + (j);

				PayCenter.pay(p,(result,payProduct)=>{
					onBought(result == PayResult.OK,payProduct);
				}, "确认召唤{0}吗",Game.paySwitch);

			});

		}


		// Escape in the grid clears its highlights and gives focus to the action bar on the
		// continue button.
		navigator.exitAction = (()=>{
			navigator.singleSelect.hideAll();
			navigator.isActive=false;

			actionNavigator.isActive=true;
			actionNavigator.switchSub(1);

		});
		// Action 0 returns to buying and action 1 continues to the next scene; hovering either
		// clears the grid highlight.
		actionNavigator.initDelegates(2);
		actionNavigator.setNavigatorActive(0,()=>{

			goBuy();
		});
		actionNavigator.setNavigatorHover(0,()=>{
			navigator.singleSelect.hideAll();
		});
		actionNavigator.setNavigatorHover(1,()=>{
			navigator.singleSelect.hideAll();
		});
		actionNavigator.setNavigatorActive(1,()=>{

			goNextScene();
		});
		
		actionNavigator.exitAction = (()=>{			
			
			changeScene(prevScene());
			
		});


		// The buy action starts hidden and banned, so the cursor opens on continue.
		actionNavigator.singleSelect.list[0].gameObject.SetActive(false);
		actionNavigator.keyMap.ban(0);
		actionNavigator.switchSub(1);

		// Game.babySelectDefault decides here whether focus starts in the grid, and Game.paySwitch
		// gets its saved value back afterwards.
		bool isP = Game.paySwitch;
		Game.paySwitch = Game.babySelectDefault;

		if(Game.paySwitch)
			goBuy();
		Game.paySwitch = isP;

	}

	void goNextScene(){
		changeScene(nextScene());

	}

	/// <summary>
	/// Horse 0 leads to PetScene; any other value leads to GameScene.
	/// </summary>
	string nextScene(){
		if(Game.Horse ==0 ){
			return "PetScene";
		}else{
			return "GameScene";
		}
	}
	
	/// <summary>
	/// For example, a hero price of 500 with LevelMax 800 goes back to EquipScene, while a price of
	/// 900 goes to RoleScene.
	/// </summary>
	string prevScene(){

		int price	=  Game.GetHeroPaymentById(Game.heroIndex);
		if(price <= Game.LevelMax)
		{
			return "EquipScene";
		}else{
			return "RoleScene";
		}
	}

	void initKeyMap(){

		Hashtable map = new Hashtable();
		Hashtable keymap=null;


		for(int i=0;i<=7;i++){
			keymap= new Hashtable();
			if(i==0){
				keymap["right"]=i+1+"";
				keymap["down"]=i+4+"";
				keymap["up"]=i+4+"";
				keymap["left"]=i+7+"";
				
				
			}else if(i<=3){
				keymap["left"]=i-1+"";
				keymap["right"]=i+1+"";
				
				keymap["down"]=i+4+"";
				keymap["up"]=i+4+"";
				
				
				
				
			}else{
				keymap["left"]=i-1+"";
				keymap["right"]=i+1+"";
				
				if(i==7)
					keymap["right"]=0+"";
				
				keymap["up"]=i- 4+"";
				keymap["down"]=i-4+"";
				
			}
			map[i.ToString()]=keymap;

		}

		KeyMap keyMap = new KeyMap(map);


		navigator.setKeyMap(keyMap);
	
	}

	// Update is called once per frame
	void Update () {
	

		// When a dialog consumes the key, no navigator sees it this frame. Down in the grid acts
		// as Escape, and Up in the action bar returns to the grid.
		if(DialogGlobal.handleKey()){

		}else if(navigator!=null&&navigator.isActive){


			if(Keyboard.isKeyDownDown){
				navigator.navigate(KeyCode.Escape);

			}else
				navigator.navigate();
		}else if(actionNavigator!=null&&actionNavigator.isActive){
			if(Keyboard.isKeyDownUp){
				goBuy();
			}else
				actionNavigator.navigate();
		}
	}
}
