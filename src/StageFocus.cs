/*
 * When onFocus is invoked, it asks stageUtil to reload the stage.
 */
using UnityEngine;

public class StageFocus : MonoBehaviour {
	public StageUtil stageUtil;

	void onFocus () {
		stageUtil.reloadStage ();

	}
}
