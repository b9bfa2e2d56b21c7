using UnityEngine;

/// <summary>
/// The eight heroes of the picker; heroes already paid for show unlocked.
/// </summary>
public class RoleUtil : MonoBehaviour {
	public Role[] roles;

	void Awake(){
		for(int i=0;i<roles.Length;i++){
			if(Game.GetHeroPaymentById(i)>0){
				roles[i].unlock();
			}
		}
	}

	public void stopAllAnimate(){
		foreach(Role role in roles){
			role.stopAnimate();
		}
	}

	public void startAnimate(int index){
		roles[index].startAnimate();
	}

	public void unlock(int index){
		roles[index].unlock();
	}
}
