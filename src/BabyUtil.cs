using UnityEngine;

/// <summary>
/// Bought state of the six companions, kept in Game.Babies as "0,0,0,0,0,0".
/// </summary>
public class BabyUtil : MonoBehaviour {
	public Baby[] babies;

	public static bool isBought(int index){
		string[] state = Game.Babies.Split(',');
		return index < state.Length && state[index] == "1";
	}

	public static bool isAllBought{
		get{
			int count = Game.Babies.Split(',').Length;
			for(int i=0;i<count;i++){
				if(!isBought(i))
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Shows the companions already bought.
	/// </summary>
	public void init(){
		for(int i=0;i<babies.Length;i++){
			if(isBought(i)&&babies[i]!=null){
				babies[i].bought();
			}
		}
	}

	public void setBought(int index){
		string[] state = Game.Babies.Split(',');
		state[index] = "1";
		Game.Babies = string.Join(",", state);
		if(index<babies.Length&&babies[index]!=null){
			babies[index].bought();
		}
	}

	public bool getIsBought(int index){
		return isBought(index);
	}
}
