/*
 * Draws a row of ButtonSwap items with one highlighted and at most one selected, tracked in
 * selectIndex (-1 for none). In hide mode, buttons that are not current are deactivated and set
 * inactive rather than only deactivated.
 */
using UnityEngine;

public class SingleSelect : MonoBehaviour {
	public ButtonSwap[] list;
	public bool hide;
	
	private int selectIndex=-1;
	// Use this for initialization
	void Start () {
	
	}

	public ButtonSwap get(int index){
		if(list!=null&&list.Length>index){
			return list[index];
		}
		return null;
	}

	/// <summary>
	/// The selected button is spared unless force is set. The counter advances before the null
	/// check so positions stay aligned with the list.
	/// </summary>
	public void hideAll(bool force=false){
		int i=0;
		if(list!=null)
			foreach(ButtonSwap btn in list){
			
				if(i==selectIndex&&!force){
					i++;
					continue;
				}
	
				i++;
				if(btn==null)
					continue;
				if(!hide)
				btn.deactive();
				else if(btn.isActiveAndEnabled){
					btn.gameObject.SetActive(false);
				}
			}
	}

	public void deactive(int index){
		if(list!=null){
			ButtonSwap btn = list[index];
			
			if(btn!=null&&index!=selectIndex)
				btn.deactive();
			
			
			
		}
	}
	/// <summary>
	/// Asking to highlight the selected item without force leaves that button unchanged.
	/// </summary>
	public void active(int index,bool force=false){


		hideAll(force);
		if(list!=null){
			ButtonSwap btn = list[index];

			if(btn!=null){

				if(index!=selectIndex||force){
				// In hide mode hideAll has just disabled this button too.
				if(hide)
					btn.gameObject.SetActive(true);
				btn.active();
								}
			}

		}

	}

	public void active(ButtonSwap selected){
		if(selected!=null){
			selected.gameObject.SetActive(true);
			selected.active();
		}
	}

	/// <summary>
	/// Force-hides every button, including any earlier selection, before showing and selecting the
	/// new one.
	/// </summary>
	public void select(int index){
			hideAll(true);
			if(list!=null){
				ButtonSwap btn = list[index];
				
				if(btn!=null){
					btn.gameObject.SetActive(true);
					btn.select();
					selectIndex = index;
				}
			}
	}
	public void deselect(bool hide=false){
		selectIndex = -1;
		if(hide)
			hideAll();
	}

	/// <summary>
	/// Does nothing while a selection exists unless forced. Otherwise it resets every button to
	/// deactivated (also hidden in hide mode) and then makes the given one visible without
	/// activating it.
	/// </summary>
	public void show(int index,bool force=false){
		if(selectIndex>-1&&!force) return;
		if(list!=null){
			foreach(ButtonSwap btn in list){
				if(btn==null)
					continue;
				if(!hide){
				btn.gameObject.SetActive(true);

				btn.deactive();
				}else
				{
					btn.gameObject.SetActive(false);
					btn.deactive();
				
				}
			}	
			ButtonSwap btn1 = list[index];
			if(btn1!=null){
				btn1.gameObject.SetActive(true);
			}
		}
	}

	public void select(ButtonSwap selected){
		if(selected!=null){
			selected.gameObject.SetActive(true);
			selected.select();
		}
	}

}
