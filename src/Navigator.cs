/*
 * Moves a highlight cursor over a SingleSelect's buttons, using a KeyMap for the next index in
 * each direction. An active navigator handles keys itself, while an inactive one forwards them to
 * its child navigators. Arrows call hover delegates. Enter runs the item's delegate and may pass
 * focus to the child navigator at that index. Escape clears a selection, returns to the parent or
 * runs exitAction. doLock blocks all input; after markUnlock, the next non-arrow key unlocks and
 * deselects instead of acting.
 */
using UnityEngine;
using System.Collections;

public class Navigator : MonoBehaviour {

	/// <summary>
	/// When set, displayObject is hidden whenever focus moves to a child or the parent.
	/// </summary>
	public bool isActiveHide;

	public KeyMap keyMap;
	/// <summary>
	/// Child navigator per item index, entered with Enter on that item.
	/// </summary>
	public Navigator[] navigators;

	public System.Action[] hoverDelegates;
	public System.Action[] ActiveDelegates;

	public SingleSelect singleSelect;
	public Transform displayObject;
	public bool isActive=false;
	public Navigator parentNavigator;

	public System.Action exitAction;
	public int col;
	public int row;
	public int count;
	public int defaultCursor;
	/// <summary>
	/// When true, Enter leaves the item selected (activeIndex) rather than only firing its
	/// delegate.
	/// </summary>
	public bool canSelect;
	public bool iskeyPress;

	bool isLock=false;
	bool isMarkUnlock=false;

	/// <summary>
	/// -1 means nothing is highlighted; activeIndex uses -1 the same way for no selection.
	/// </summary>
	int selectIndex=-1;

	int activeIndex=-1;

	public bool isEdge;
	

	public Navigator (KeyMap keyMap)
	{
		setKeyMap(keyMap);
	}


	public void setKeyMap(KeyMap keyMap){
		this.keyMap = keyMap;
	}

	public int getSelectIndex(){
		return selectIndex;
	}

	public void doLock(){
		isLock =true;
		isMarkUnlock = false;
	}
	public void markUnlock(){
		isMarkUnlock = true;
	}
	public void doUnlock(){
		isMarkUnlock = false;
		isLock = false;
	}

	/// <summary>
	/// A map given through setKeyMap beforehand is kept; otherwise a grid map is built from count,
	/// col and row.
	/// </summary>
	public void initKeyMap(){
		if(keyMap==null){
			keyMap = new KeyMap(count,col,row);
			keyMap.edge = isEdge;
		}
	}

	void Awake () {
		initKeyMap();
		selectIndex = -1;
		activeIndex = -1;

	}

	// Use this for initialization
	void Start () {
		initKeyMap();
		if(isActive){
			switchSub(defaultCursor,false);
		}
	}


	void init(){
		if(singleSelect!=null){
			hoverDelegates = new System.Action[singleSelect.list.Length];
			ActiveDelegates = new System.Action[singleSelect.list.Length];
		}
	}

	/// <summary>
	/// This replaces both arrays and drops earlier callbacks. The setters do nothing while the
	/// arrays are null.
	/// </summary>
	public void initDelegates(int count){
		hoverDelegates = new System.Action[count];
		ActiveDelegates = new System.Action[count];
	}


	public void setNavigator(int index,Navigator navigator){
		if(navigators!=null){
			navigators[index] = navigator;
		}
	}
	public void setNavigatorHover(int index,System.Action action){
		if(hoverDelegates!=null){
			hoverDelegates[index] = action;
		}
	}
	public void setNavigatorActive(int index,System.Action action){
		if(ActiveDelegates!=null){
			ActiveDelegates[index] = action;
		}
	}


	/// <summary>
	/// Reads at most one key per call, in this priority: back or right mouse, menu, left, right,
	/// up, down, enter. It returns -1 when none is pressed.
	/// </summary>
	public int navigate(){
		
		if(Keyboard.isKeyDownBack ||Input.GetMouseButtonDown(1)){
		

			AudioManager.getInstance().playSound("cursorCancel");
			return navigate(KeyCode.Escape);
		}else if(Keyboard.isKeyDownMenu){

			AudioManager.getInstance().playSound("sound/光标移动界面");
			return navigate(KeyCode.Menu);
		}
		else if(Keyboard.isKeyDownLeft){
		

			AudioManager.getInstance().playSound("cursorMove");

			
			return navigate(KeyCode.LeftArrow);
		}else if(Keyboard.isKeyDownRight)
		{
		
			AudioManager.getInstance().playSound("cursorMove");
			return navigate(KeyCode.RightArrow);
		}else if(Keyboard.isKeyDownUp)
		{
		
			AudioManager.getInstance().playSound("cursorMove");
			return navigate(KeyCode.UpArrow);
		}else if(Keyboard.isKeyDownDown)
		{
			
			AudioManager.getInstance().playSound("cursorMove");
			return navigate(KeyCode.DownArrow);
		}else if(Keyboard.isKeyDownEnter)
		{
			
			AudioManager.getInstance().playSound("cursorMove");
			return navigate(KeyCode.KeypadEnter);
		}
		return -1;
	}

	public int navigate(KeyCode keyCode){

		initKeyMap();

		// Inactive: each distinct child gets the key in turn, and the first index other than -1 is
		// returned. The hashtable skips repeated references.
		if(!isActive){
			Hashtable hs = new Hashtable();
			foreach (Navigator nav in navigators) {
			
				if(nav!=null){
					if(navigators.Length>1){
						if(hs.ContainsKey(nav))
							continue;
						else hs.Add(nav,1);
					}

				int index = 	nav.navigate(keyCode);
					if(index!=-1)
						return index;
				
				}
			}
		}else{

			// A lock without markUnlock swallows every key.
			if(isLock&&!isMarkUnlock){
				return -1;
			}


			// Arrows take the next index from the key map, highlight it with its hover callback
			// and return it.
			if(keyCode==KeyCode.UpArrow){
				int index = keyMap.getNext(KeyMap.Direct.UP,selectIndex);
				switchSub(index,true);
				return index;
			}
			else if(keyCode==KeyCode.DownArrow){
				int index = keyMap.getNext(KeyMap.Direct.DOWN,selectIndex);
				switchSub(index,true);
				return index;
			}
			else if(keyCode==KeyCode.LeftArrow){
				int index = keyMap.getNext(KeyMap.Direct.LEFT,selectIndex);
				switchSub(index,true);
				return index;
			}
			else if(keyCode==KeyCode.RightArrow){
				Debug.Log(keyMap);
				int index = keyMap.getNext(KeyMap.Direct.RIGHT,selectIndex);
				switchSub(index,true);
				return index;
			}

			// Enter needs a highlighted item. If a child exists at that index, focus moves to that
			// child's item 0.
			if(!isMarkUnlock){
				if(keyCode==KeyCode.KeypadEnter&&selectIndex!=-1){
					activeSub(selectIndex);
					if(navigators!=null&&navigators.Length>=(selectIndex+1)&&navigators[selectIndex]!=null){
						isActive = false;
						navigators[selectIndex].isActive = true;
						navigators[selectIndex].displayObject.gameObject.SetActive(true);
						navigators[selectIndex].switchSub(0,true);
						if(isActiveHide){
							displayObject.gameObject.SetActive(false);

						}

					}else{

					}
				}
				// Escape first clears a selection. Otherwise it runs exitAction and, when a parent
				// exists, goParent as well.
				if(keyCode==KeyCode.Escape){
					

					if(activeIndex!=-1){
						deselect();
					}else if(parentNavigator!=null){

						if(exitAction!=null){
							exitAction();	

						}

						
						goParent();
					}else if(exitAction!=null){

						exitAction();	
						
					}

				}
			}else{
				// With markUnlock pending, any non-arrow key unlocks and clears the selection.
				doUnlock();
				deselect();
			}


		}
		return -1;

	}
	/// <summary>
	/// Needs parentNavigator to be set. Focus passes up, and both navigators clear their
	/// selections.
	/// </summary>
	public void goParent(){

		isActive = false;
		if(isActiveHide){
			displayObject.gameObject.SetActive(false);
			
		}
		if(parentNavigator.isActiveHide){
			parentNavigator.displayObject.gameObject.SetActive(true);
		}
		deselect();
		parentNavigator.isActive=true;
		parentNavigator.deselect();
	}

	/// <summary>
	/// With canSelect, the selected item is dropped and re-highlighted; otherwise the current
	/// highlight is redrawn. An index of -1 redraws nothing.
	/// </summary>
	public void deselect(){
		if(singleSelect!=null){
			int i = selectIndex;
			if(canSelect){
				
				i = activeIndex;
				singleSelect.deselect(true);
				selectIndex = -1;
				activeIndex = -1;
			}
			if(i>=0){
				switchSub(i,true);
			}
			


		}
		
	}
	/// <summary>
	/// Without a singleSelect nothing changes, not even selectIndex. The hover callback runs only
	/// for an index inside the array that has a delegate set.
	/// </summary>
	public void switchSub(int index,bool bCallback=true){
		if(singleSelect != null){
			singleSelect.active(index);
			selectIndex = index;

			if(bCallback&&hoverDelegates!=null&&hoverDelegates.Length-1>=index&&hoverDelegates[index]!=null){
				hoverDelegates[index]();
			}
		}
	}

	/// <summary>
	/// The active delegate fires even when canSelect is false; only the sticky selection depends on
	/// canSelect.
	/// </summary>
	public void activeSub(int index){
		if(singleSelect != null){
			if(canSelect){
				singleSelect.select(index);
				activeIndex = index;
			}

			if(ActiveDelegates!=null&&ActiveDelegates.Length-1>=index&&ActiveDelegates[index]!=null){
				ActiveDelegates[index]();
			}
		}
	}
}
