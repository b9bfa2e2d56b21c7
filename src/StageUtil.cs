using UnityEngine;

/// <summary>
/// The stage entries; those up to the saved progress are unlocked.
/// </summary>
public class StageUtil : MonoBehaviour {
	public Level[] levels;

	public void reloadStage(){
		for(int i=0;i<levels.Length&&i<Game.GameLevel;i++){
			levels[i].unlock();
		}
	}
}
