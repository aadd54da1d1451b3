/*
 * Handles a quit-confirmation dialog: Yes quits the application, and No hides the dialog. When a
 * level is running, No also resumes the game through whichever path fits the current scene and
 * overlays.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.manager;

public class IsExitGameBehaviour : MonoBehaviour {

	private GameObject mYes;	//是

	private GameObject mNo;		//否

	private GameObject mGameObject;
	void Start () {
		mYes = transform.FindChild("Yes").gameObject;
		mNo = transform.FindChild("No").gameObject;
		mGameObject = transform.FindChild("GameObject").gameObject;
		UIEventListener.Get(mYes).onClick += Click;
		UIEventListener.Get(mNo).onClick += Click;
		UIEventListener.Get(mGameObject).onClick += Click;
	}

	void Click(GameObject obj) {
		if(obj.name == "Yes") {
			Application.Quit(); //退出游戏
		}
		if(obj.name == "No") {
			gameObject.SetActive(false);
			// Applies only inside a level. The sky-scene resume is tried first. The normal resume
			// then needs no overlay and a live player. Otherwise time scale goes back to 1, but
			// only if no sky scene switch is in progress and the stop screen is hidden.
			if(GameServer.inCustoms) {
				if(GameServer.InSkyScene && !ResourceCache.getInstance().mTransparentScene.activeSelf){
					GameServer.GameSkyResume();
				}else if(!ResourceCache.getInstance().mTransparentScene.activeSelf && !PlayerCache.getInstance().Player.IsDead) {
					GameServer.GameResume();
				} else if (!SkyManager.getInstance().SceneSwitchState && !UIDisplay.Instance.mStopScene.activeSelf){
					Time.timeScale = 1;
				}
			}
		}
	}

	void OnDestroy() {
		UIEventListener.Get(mYes).onClick -= Click;
		UIEventListener.Get(mNo).onClick -= Click;
		UIEventListener.Get(mGameObject).onClick -= Click;
	}
}
