/*
 * Creates and destroys the top-level UI screens from prefabs under this object, identified by the
 * UI_ index constants. Start registers the manager in Share and plays the opening animation. When
 * that animation finishes, it shows the start screen and destroys the animation. Showing the game
 * instead turns on the back screen, initialises the game, starts it after 0.5 s and hides the
 * loading screen after 1 s. A screen prefab is not created again while its field still holds it.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.service;


public class UIManager : MonoBehaviour {
	public const int UI_START = 0;
	public const int UI_GAME  = 1;
	public const int UI_HONOUR    = 2;	
	public const int UI_UPDATE    = 3;
	public const int UI_BeginDongHua = 4;
	
	/* 
	 * store UI 
	 */
	private GameObject mStartUI;
	private GameObject mHonourUI;
	private GameObject mUpdateUI;
	private GameObject mBeginDongHua;
	void Start() {
		Share.mUIManager = this;
		showUI(UI_BeginDongHua);
	}
	
	/// <summary>
	/// Instantiates the prefab from the Resources path, parents it to parentObj, and resets its
	/// local scale to one and its position to zero.
	/// </summary>
	private GameObject getGameObj(string path,GameObject parentObj) {
		GameObject go = Instantiate(Resources.Load(path)) as GameObject;
		go.transform.parent = parentObj.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
	//Destroy the UI
	public void DestroyUI(int index) {
		// Indices with no stored screen, such as UI_GAME, do nothing.
		switch(index) {
		case UI_START:		
			if(mStartUI) {
				Destroy(mStartUI);
			}
			break;
		case UI_HONOUR:
				if(mHonourUI) {
					Destroy(mHonourUI);
				}
				break;
		case UI_UPDATE:
				if(mUpdateUI) {
					Destroy(mUpdateUI);
				}
				break;
		case UI_BeginDongHua:
				if(mBeginDongHua) {
					Destroy(mBeginDongHua);
				}
				break;
		default:
			break;
		}
	}
	
	// Show Store UI 
	public void showUI(int index) {
		switch(index) {
		case UI_START:
			if(mStartUI == null) {
			mStartUI = getGameObj("PreFab/Scene/StartScene",gameObject);
			}
			break;
		case UI_GAME:
				ResourceCache.getInstance().BackScreen.SetActive(true);
				GameServer.initGame();
			    // Invoke finds these methods by name, so renaming ShowGame or CancleLoading breaks
			    // these delayed calls.
			    Invoke("ShowGame",0.5f);
				Invoke("CancleLoading",1.0f);
				break;
		case UI_HONOUR:
				if(mHonourUI == null) {
				mHonourUI = getGameObj("PreFab/Scene/HonourScene",gameObject);
				}
				break;
		case UI_UPDATE:
				if(mUpdateUI == null) {
				mUpdateUI = getGameObj("PreFab/Scene/UpdateScene",gameObject);
				}
				break;
		case UI_BeginDongHua:
				if(mBeginDongHua == null) {
					mBeginDongHua = getGameObj("PreFab/Scene/BeginDongHua",gameObject);
					SpriteAnimationController donghua = mBeginDongHua.GetComponent<SpriteAnimationController>();
					donghua.AnimationOver = delegate { showUI(UI_START); DestroyUI(UI_BeginDongHua); };
					donghua.StartAnimation();
				}
				break;
		default:
			break;
		}
	}
	
	void ShowGame(){
		GameServer.GameStart(Share.isGuidance);
	}
	
	void CancleLoading() {
		ResourceCache.getInstance().BackScreen.SetActive(false);
		// The score is shown only outside guidance mode and only when UIDisplay has an instance.
		if(UIDisplay.Instance != null && !Share.isGuidance) {
			UIDisplay.Instance.nScore.transform.parent.gameObject.SetActive(true);
			UIDisplay.Instance.ShowScore();
		}
		
		CancelInvoke("CancleLoading");
	}
}
