/*
 * Base for scenes. Start restarts the current scene's music. changeScene sets isLock, records the
 * scene being left in lastScene, shows the loading dialog and loads the target asynchronously.
 * StartLoading holds activation until loading reaches 0.9 and at least 1.1 seconds have passed,
 * animating the shown percentage meanwhile, and only then activates the scene and clears isLock.
 */
using UnityEngine;
using System.Collections;

public class BaseScene : MonoBehaviour {
	private float loadingMinTime = 1.1f;
	private float loadingTime ;
	private int loadingSpeed = 40;
	public bool isLock=false;
	public static string lastScene=string.Empty;
	protected void Start () {
		AudioManager.getInstance().stopMusic();
		AudioManager.getInstance().playCurSceneMusic();

		
	}
	void Update () {

	}

	public void changeScene(string sceneName){

		isLock=true;
		DialogGlobal.showLoading();
		loadingTime = Time.fixedTime;
		lastScene = Application.loadedLevelName;
		StartCoroutine (StartLoading (sceneName));
	}
	protected IEnumerator StartLoading(string sceneName){
		
		int displayProgress = 0;
		
		int toProgress = 0;
		AsyncOperation op = Application.LoadLevelAsync(sceneName);
		
		op.allowSceneActivation = false;
		
		float changeTime = Mathf.Abs(Time.fixedTime - loadingTime);
		DialogGlobal.loadingPercent(displayProgress / 1000f);

		// Because allowSceneActivation is false, op.progress stops at 0.9, so both conditions must
		// hold before the loop exits.
		while(op.progress < 0.9f||changeTime<loadingMinTime){
			
			changeTime = Mathf.Abs(Time.fixedTime - loadingTime);
			
			// Progress is scaled to 0–1000 and the inner loop catches up without yielding. For
			// example, 0.5 gives 500, and steps of 40 reach 520 in one frame.
			toProgress = (int)(op.progress*1000);
			
			
			while(displayProgress < toProgress){
				
				displayProgress += loadingSpeed;
				
				
				DialogGlobal.loadingPercent(displayProgress/1000f);
			}
			
			yield return new WaitForEndOfFrame();
			
		}
		
		// After loading is ready, the bar fills to 1000 in steps of 40, one step per frame.
		toProgress = 1000;
		while(displayProgress < toProgress){
			
			displayProgress += loadingSpeed;
			
			DialogGlobal.loadingPercent(displayProgress/1000f);
			
			yield return new WaitForEndOfFrame();
		}
		DialogGlobal.loadingPercent(1);
		yield return new WaitForEndOfFrame();

		
		
		
		
		op.allowSceneActivation = true;
		isLock=false;
	}
	
	
	
}
