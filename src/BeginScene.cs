/*
 * Drives the start menu panel. Start looks up its buttons and sub-panels by child name, restores
 * the guidance and sound toggle icons from PlayerPrefs and the sound manager, and loads the money
 * value into Share. Every button click goes to the one Click handler, which either swaps whole
 * panels through Share.mUIManager or opens and closes overlay panels in place, pairing each
 * overlay with mTransparentScene. OnDestroy removes the same thirteen handlers that Start added.
 */
using UnityEngine;

public class BeginScene : MonoBehaviour {
	private GameObject mStart;					//开始游戏
	private GameObject mHonour;					//荣誉界面
	private GameObject mUpdate;					//升级界面
    private GameObject mIsGuidance;				//新手引导是否开启
	private GameObject mInstall;				//设置界面
	private GameObject mInstallInner;			//设置
	private GameObject mExit;					//退出
	private GameObject mSound;					//音效按钮
	private GameObject mTransparentScene;		//透明场景
	private GameObject mRank;					//排行榜
	private GameObject mRankInner;				//排行榜内部
	private GameObject mReturnBack;				//返回
	private GameObject mGuidanceOFF;			//新手引导是否开启的X
	private GameObject mSoundOFF;				//音效开关的X
	private GameObject mHelp;					//帮助按钮
	private GameObject mAbout;					//关于按钮
	private GameObject mHelpInner;				//帮助内部
	private GameObject mAboutInner;				//关于内部
	private GameObject mHelpInnerClose;			//关闭帮助
	private GameObject mAboutInnerClose;		//关闭关于
	private UISprite GuidanceSprite;			
	private UISprite SoundSprite;
	/// <summary>
	/// Holds the value returned by GetGuidanceOFF: 1 means on, 0 means off, and -1 means the
	/// preference was never set or was stored as -1.
	/// </summary>
	private int mGuidance;						//新手引导是否开启的标识
	void Start () {
		// Each lookup uses a fixed child name. A missing child makes FindChild return null, and
		// the .gameObject access then throws, so renaming a child in the prefab breaks Start.
		mStart = transform.FindChild("Begin").gameObject;
		mHonour = transform.FindChild("Honour").gameObject;
		mUpdate = transform.FindChild("Update").gameObject;
		mInstall = transform.FindChild("Install").gameObject;
		mInstallInner = transform.FindChild("InstallInner").gameObject;
		mHelp = mInstallInner.transform.FindChild("Help").gameObject;
		mHelpInner = transform.FindChild("HelpInner").gameObject;
		mHelpInnerClose = mHelpInner.transform.FindChild("OkButton").gameObject;
		mAbout = mInstallInner.transform.FindChild("About").gameObject;
		mAboutInner = transform.FindChild("AboutInner").gameObject;
		mAboutInnerClose = mAboutInner.transform.FindChild("OkButton").gameObject;
		mExit = mInstallInner.transform.FindChild("Exit").gameObject;
		mIsGuidance = mInstallInner.transform.FindChild("IsGuidance").gameObject;
		mSound = mInstallInner.transform.FindChild("Sound").gameObject;
		mTransparentScene = transform.FindChild("TransparentScene").gameObject;
		mRank = transform.FindChild("Rank").gameObject;
		mRankInner = transform.FindChild("RankInner").gameObject;
		mReturnBack = mRankInner.transform.FindChild("ReturnBack").gameObject;
		GuidanceSprite = mIsGuidance.transform.FindChild("Background").GetComponent<UISprite>();
		SoundSprite = mSound.transform.FindChild("Background").GetComponent<UISprite>();
		mGuidanceOFF = mIsGuidance.transform.FindChild("Sprite").gameObject;
		mSoundOFF = mSound.transform.FindChild("Sprite").gameObject;

		// Sprite sz7 with the X hidden marks on, and sz8 with the X shown marks off; the sound
		// toggle and Click use the same convention. With -1 the toggle stays hidden and guidance
		// is forced on, while any other stored value leaves Share.isGuidance as it was.
		mGuidance = GetGuidanceOFF();
		//新手引导图标更换
		if(mGuidance == 1) {
			Share.isGuidance = true; 
			GuidanceSprite.spriteName = "sz7";
			mGuidanceOFF.SetActive(false);
		} else if (mGuidance == 0) {
			Share.isGuidance = false;
			GuidanceSprite.spriteName = "sz8";
			mGuidanceOFF.SetActive(true);
		} else if(mGuidance == -1) {
			Share.isGuidance = true;
			mIsGuidance.SetActive(false);
		}
		//音乐图标更换
		if(Assets.scripts.com.sellelio.pk.manager.SoundsManager.getInstance().IsSoundsOn){
			mSoundOFF.SetActive(false);
			SoundSprite.spriteName = "sz7";
		} else {
			SoundSprite.spriteName = "sz8";
			mSoundOFF.SetActive(true);
		}
		// int.Parse throws a FormatException if the Money value is not a plain integer, which
		// stops Start before the click handlers below are registered.
		Share.mMoney = int.Parse(Assets.scripts.com.sellelio.pk.service.GameServer.OnCheckRole("Money"));
		// The settings panel and its backdrop start hidden; the Install button shows both again.
		mInstallInner.SetActive(false);
		mTransparentScene.SetActive(false);

		//点击事件
		UIEventListener.Get(mStart).onClick += Click;
		UIEventListener.Get(mHonour).onClick += Click;
		UIEventListener.Get(mUpdate).onClick += Click;
		UIEventListener.Get(mExit).onClick += Click;
		UIEventListener.Get(mInstall).onClick += Click;
		UIEventListener.Get(mIsGuidance).onClick += Click;
		UIEventListener.Get(mSound).onClick += Click;
		UIEventListener.Get(mRank).onClick += Click;
		UIEventListener.Get(mReturnBack).onClick += Click;
		UIEventListener.Get(mHelp).onClick += Click;
		UIEventListener.Get(mAbout).onClick += Click;
		UIEventListener.Get(mHelpInnerClose).onClick += Click;
		UIEventListener.Get(mAboutInnerClose).onClick += Click;
	}

	//新手引导是否开启
	int GetGuidanceOFF() {
		// A missing key and a stored -1 both end up here: the guidance toggle is hidden and -1 is
		// written, so the next launch takes the same path. Example: on a first run there is no
		// key, so -1 is stored and returned; if the key holds 1, this block is skipped and 1 is
		// returned.
		if (!PlayerPrefs.HasKey("GuidanceOFF") || PlayerPrefs.GetInt("GuidanceOFF") == -1) {
			mIsGuidance.SetActive(false);
			PlayerPrefs.SetInt("GuidanceOFF", -1);
		}
		return PlayerPrefs.GetInt("GuidanceOFF");
	}
	//点击事件
	void Click(GameObject obj) {
		// Begin destroys panel 0 before showing 1, while Honour and Update show their panel first.
		// Panel 2 is the one HonourScene destroys when it returns to panel 0.
		if(obj.name == "Begin"){
			Share.mUIManager.DestroyUI(0);
			Share.mUIManager.showUI(1);
		}
		if(obj.name == "Honour"){
			Share.mUIManager.showUI(2);
			Share.mUIManager.DestroyUI(0);
			// This pairs with the ShowMenuStyle call that HonourScene makes on its way back.
			Assets.scripts.com.sellelio.pk.manager.DecYeZiManager.getInstance().DontShowStyle();
		}
		if(obj.name == "Update"){
			Share.mUIManager.showUI(3);
			Share.mUIManager.DestroyUI(0);
			Assets.scripts.com.sellelio.pk.manager.DecYeZiManager.getInstance().DontShowStyle();
		}
		if(obj.name == "Install") {
			mInstallInner.SetActive(true);
			mTransparentScene.SetActive(true);
		}
		if(obj.name == "Exit") {
			mInstallInner.SetActive(false);
			mTransparentScene.SetActive(false);
		}
		// Flips only Share.isGuidance and the icon; in this class PlayerPrefs is written only
		// inside GetGuidanceOFF.
		if(obj.name == "IsGuidance") {
			if(Share.isGuidance){
				GuidanceSprite.spriteName = "sz8";
				Share.isGuidance = false;
				mGuidanceOFF.SetActive(true);
			} else {
				GuidanceSprite.spriteName = "sz7";
				Share.isGuidance = true;
				mGuidanceOFF.SetActive(false);
			}
		}
		if(obj.name == "Sound") {
			// The icon and X change before the sound manager is switched, using the same sz7/sz8
			// convention as Start.
			if(Assets.scripts.com.sellelio.pk.manager.SoundsManager.getInstance().IsSoundsOn){
				SoundSprite.spriteName = "sz8";
				mSoundOFF.SetActive(true);
				Assets.scripts.com.sellelio.pk.manager.SoundsManager.getInstance().SoundsOff();
			} else {
				SoundSprite.spriteName = "sz7";
				mSoundOFF.SetActive(false);
				Assets.scripts.com.sellelio.pk.manager.SoundsManager.getInstance().SoundsOn();
			}
		}
		if(obj.name == "Rank") {
			mRankInner.SetActive(true);
			mTransparentScene.SetActive(true);
		}
		if(obj.name == "ReturnBack") {
			mRankInner.SetActive(false);
			mTransparentScene.SetActive(false);
		}
		// Help, About and their close buttons are matched by reference rather than by name,
		// because both close buttons are found under the same child name OkButton.
		if(obj == mHelp) {
			// The settings panel closes so that only the help overlay shows; closing help
			// afterwards does not reopen it.
			mInstallInner.SetActive(false);
			mHelpInner.SetActive(true);
			mTransparentScene.SetActive(true);
		}
		if (obj == mAbout) {
			mInstallInner.SetActive(false);
			mAboutInner.SetActive(true);
			mTransparentScene.SetActive(true);
		}
		if (obj == mHelpInnerClose) {
			mHelpInner.SetActive(false);
			mTransparentScene.SetActive(false);
		}
		if (obj == mAboutInnerClose) {
			mAboutInner.SetActive(false);
			mTransparentScene.SetActive(false);
		}
	}

	/// <summary>
	/// Removes exactly the handlers added in Start, so these buttons' listeners stop pointing at
	/// this component once it is destroyed.
	/// </summary>
	void OnDestroy() {
		UIEventListener.Get(mStart).onClick -= Click;
		UIEventListener.Get(mHonour).onClick -= Click;
		UIEventListener.Get(mUpdate).onClick -= Click;
		UIEventListener.Get(mInstall).onClick -= Click;
		UIEventListener.Get(mExit).onClick -= Click;
		UIEventListener.Get(mIsGuidance).onClick -= Click;
		UIEventListener.Get(mSound).onClick -= Click;
		UIEventListener.Get(mRank).onClick -= Click;
		UIEventListener.Get(mReturnBack).onClick -= Click;
		UIEventListener.Get(mHelp).onClick -= Click;
		UIEventListener.Get(mAbout).onClick -= Click;
		UIEventListener.Get(mHelpInnerClose).onClick -= Click;
		UIEventListener.Get(mAboutInnerClose).onClick -= Click;
	}
}
