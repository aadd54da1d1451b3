/*
 * Drives a four-tab upgrade shop screen. Start looks up the child widgets, wires every clickable
 * one to Click, and opens the first tab through Init_1. Each Init_N stores its tab number in
 * mSelect and refills the same four item rows with that tab's sprites, texts, prices and owned
 * state, using mSelect-1 as the row index into the Share tables. Click routes tab switches, dialog
 * buttons and purchases. A purchase subtracts the row price from the money label, persists it,
 * reports it to GameServer, and hands off to OnSelect, which applies the tab-specific effect.
 */
using UnityEngine;
public class UpdateScene:MonoBehaviour
{
	GameObject mReturnBack;
	GameObject mAbility;
	GameObject mSkill;
	GameObject mSelectRole;
	GameObject mProp;
	GameObject mBeginGame;
	GameObject mSpriteSelect;
	GameObject mShow;
	GameObject mTransparentScene;
	
	GameObject mBuySucceed;
	GameObject mBuyFail;
	GameObject mBuyMoneyScene;
	GameObject mNoButton;
	GameObject mYesButton;
	
	
	GameObject mCloseBuyMoneyScene;
	GameObject mBuyMoney;
	public UILabel mMoney;
	
	/// <summary>
	/// Current tab, 1 to 4 (Ability, Skill, SelectRole, Prop). Each Init_N sets it, and Click and
	/// OnSelect read it to decide what a row click or a purchase means.
	/// </summary>
	int mSelect ;
	
	/// <summary>
	/// Parallel per-row arrays: index i refers to child "GameObject/item"+i and the widgets found
	/// beneath it in Start.
	/// </summary>
	GameObject[] item=new GameObject[4];
	GameObject[] item_btn=new GameObject[4];
	UIImageButton[] item_imgbtn=new UIImageButton[4];
	UISprite[] item_spritebtn=new UISprite[4];
	UILabel[] item_label=new UILabel[4];
	UISprite[] item_sprite=new UISprite[4];
	UISprite[] item_spriteName=new UISprite[4];
	UILabel[] item_spriteExplain=new UILabel[4];
	UILabel[] item_propNum=new UILabel[4];
	/// <summary>
	/// Four star sprites per row, indexed [row, level]; only the Ability tab shows them.
	/// </summary>
	UISprite[,] item_level=new UISprite[4,4];
	/// <summary>
	/// Set in Start, so it stays null until this component has started.
	/// </summary>
	public static UpdateScene Instance = null;

	/// <summary>
	/// The lookups run before Init_1 and before any handler is attached, because Init_1 and Click
	/// read these fields.
	/// </summary>
	void Start () {
		Instance=this;
		mReturnBack=transform.FindChild("ReturnBack").gameObject;
		mAbility=transform.FindChild("Ability").gameObject;
		mSkill=transform.FindChild("Skill").gameObject;
		mSelectRole=transform.FindChild("SelectRole").gameObject;
		mProp=transform.FindChild("Prop").gameObject;
		mSpriteSelect=transform.FindChild("SpriteSelect").gameObject;
		mSpriteSelect.SetActive(false);
		mBeginGame=transform.FindChild("BeginGame").gameObject;
		mMoney=transform.FindChild("Label").GetComponent<UILabel>();
		mMoney.text=Share.mMoney.ToString();
		mShow=transform.FindChild("ShowButton").gameObject;
		mBuyMoney=transform.FindChild("BuyMoney").gameObject;
		mBuySucceed=transform.FindChild("BuyMessage/BuySucceed").gameObject;
		mBuyFail=transform.FindChild("BuyMessage/BuyFail").gameObject;
		mYesButton=mBuyFail.transform.FindChild("YesButton").gameObject;
		mNoButton=mBuyFail.transform.FindChild("NoButton").gameObject;
		
		mBuyMoneyScene=transform.FindChild("BuyMoneyScene").gameObject;
		mCloseBuyMoneyScene=mBuyMoneyScene.transform.FindChild("CloseBuyMoneyScene").gameObject;
		
		mTransparentScene=transform.FindChild("TransparentScene").gameObject;
		mTransparentScene.SetActive(false);
		for (int i=0;i<4;i++) {
			item[i]=transform.FindChild("GameObject/item"+i).gameObject;
			item_btn[i]=item[i].transform.FindChild("UpdateLevel").gameObject;
			item_imgbtn[i]=item_btn[i].GetComponent<UIImageButton>();
			item_spritebtn[i]=item_btn[i].transform.FindChild("Background").GetComponent<UISprite>();
			item_label[i]=item[i].transform.FindChild("Money/Label").GetComponent<UILabel>();
			item_sprite[i]=item[i].transform.FindChild("Sprite").GetComponent<UISprite>();
			item_spriteName[i]=item[i].transform.FindChild("SpriteName").GetComponent<UISprite>();
			item_spriteExplain[i]=item[i].transform.FindChild("SpriteExplain").GetComponent<UILabel>();
			item_propNum[i]=item[i].transform.FindChild("ShowPropNum/Label").GetComponent<UILabel>();
			// Both the row and its button go to Click, which tells them apart by reference: a row
			// click selects a default role, and a button click buys.
			UIEventListener.Get(item[i]).onClick+=Click;
			UIEventListener.Get(item_btn[i]).onClick+=Click;
			for (int j=0;j<4;j++) {
				item_level[i,j]=item[i].transform.FindChild("Level/level"+j).GetComponent<UISprite>();
				// All stars start empty; Init_1 fills one per owned level.
				item_level[i,j].spriteName="xing1";
			}
		}
		Init_1();
		UIEventListener.Get(mReturnBack).onClick+=Click;
		UIEventListener.Get(mAbility).onClick+=Click;
		UIEventListener.Get(mSkill).onClick+=Click;
		UIEventListener.Get(mSelectRole).onClick+=Click;
		UIEventListener.Get(mProp).onClick+=Click;
		UIEventListener.Get(mBeginGame).onClick+=Click;
		UIEventListener.Get(mNoButton).onClick+=Click;
		UIEventListener.Get(mYesButton).onClick+=Click;
		UIEventListener.Get(mBuyMoney).onClick+=Click;
		UIEventListener.Get(mCloseBuyMoneyScene).onClick+=Click;
		UIEventListener.Get(mTransparentScene).onClick+=Click;
	}
	/// <summary>
	/// Ability tab. Each row's level comes from GameServer.OnCheckRole("Ability"+i) and is parsed
	/// as an integer from 0 to 4, with one filled star per level.
	/// </summary>
	void Init_1()
	{
		// Init_4 hides row 3, so every other tab turns it back on.
		item[3].SetActive(true);
		mSelect=1;
		mSpriteSelect.SetActive(false);
		mShow.transform.localPosition=new Vector3(-310f,200,0);
		for (int i=0;i<4;i++) {
			for (int j=0;j<4;j++ ) {
				item_level[i,j].gameObject.SetActive(true);
			}
			item_imgbtn[i].normalSprite="xiulianannui";
			item_imgbtn[i].hoverSprite="xiulianannui";
			item_imgbtn[i].pressedSprite="xiulianannui1";
			item_spritebtn[i].spriteName="xiulianannui";
			item_propNum[i].transform.parent.gameObject.SetActive(false);
			item_spriteExplain[i].text=Share.strSpriteExplain[mSelect-1,i];
			item_sprite[i].spriteName=Share.strSprite[mSelect-1,i];
			item_spriteName[i].spriteName=Share.strSpriteName[mSelect-1,i];
			string str = Assets.scripts.com.sellelio.pk.service.GameServer.OnCheckRole("Ability" + i);
			// Price grows with the level: level 0 costs 1800*1 = 1800, and level 3 costs 1800*4 =
			// 7200.
			item_label[i].text = (1800*(int.Parse(str)+1)).ToString();
			for (int j=0;j<int.Parse(str);j++) {
				item_level[i,j].spriteName="xing";
			}
			// A fully upgraded row (level 4) hides its price and button; otherwise both are shown
			// so the next level can be bought.
			if(int.Parse(str)==4)
			{
				OnSelect_1(i);
			}else{
				OnSelect_2(i);
			}
		}
	}
	/// <summary>
	/// Skill tab: a flat price of 7200 per skill, where "1" from OnCheckRole means the skill is
	/// already owned; stars are hidden.
	/// </summary>
	void Init_2()
	{
		item[3].SetActive(true);
		mSelect=2;
		mShow.transform.localPosition=new Vector3(-175f,200f,0);
		mSpriteSelect.SetActive(false);
		for (int i=0;i<4;i++) {
			for (int j=0;j<4;j++ ) {
				item_level[i,j].gameObject.SetActive(false);
			}
			item_imgbtn[i].normalSprite="shengjiannui";
			item_imgbtn[i].hoverSprite="shengjiannui";
			item_imgbtn[i].pressedSprite="shengjiannui1";
			item_spritebtn[i].spriteName="shengjiannui";
			item_propNum[i].transform.parent.gameObject.SetActive(false);
			item_sprite[i].spriteName=Share.strSprite[mSelect-1,i];
			item_spriteExplain[i].text=Share.strSpriteExplain[mSelect-1,i];
			item_spriteName[i].spriteName=Share.strSpriteName[mSelect-1,i];
			string str = Assets.scripts.com.sellelio.pk.service.GameServer.OnCheckRole("Skill" + i);
			item_label[i].text = "7200";
			if(str=="1")
			{
				OnSelect_1(i);
			}else{
				OnSelect_2(i);
			}
		}
	}
	/// <summary>
	/// Role tab: "1" from OnCheckRole("RoleType"+i) means the role is owned, and the selection
	/// marker sits at x 200 on the y of the default role's row.
	/// </summary>
	void Init_3()
	{
		mSelect=3;
		item[3].SetActive(true);
		mShow.transform.localPosition=new Vector3(-40f,200f,0);
		string str = Assets.scripts.com.sellelio.pk.service.GameServer.OnCheckRole("DefaultRole");
		// When DefaultRole is "0", the marker is left as it is; the other tabs hide it when they
		// open, so it stays hidden.
		if(str!="0")
		{
			mSpriteSelect.transform.localPosition=new Vector3(200f,item[int.Parse(str)-1].transform.localPosition.y,0f);
			
			mSpriteSelect.SetActive(true);
		}
		
		for (int i=0;i<4;i++) {
			for (int j=0;j<4;j++ ) {
				item_level[i,j].gameObject.SetActive(false);
			}
			
			item_imgbtn[i].normalSprite="kaiqi";
			item_imgbtn[i].hoverSprite="kaiqi";
			item_imgbtn[i].pressedSprite="kaiqi1";
			item_spritebtn[i].spriteName="kaiqi";
			item_label[i].text = "7200";
			item_propNum[i].transform.parent.gameObject.SetActive(false);
			item_sprite[i].spriteName=Share.strSprite[mSelect-1,i];
			item_spriteExplain[i].text=Share.strSpriteExplain[mSelect-1,i];
			item_spriteName[i].spriteName=Share.strSpriteName[mSelect-1,i];
			
			// str is reused here for the per-row ownership flag after the default role has been
			// read.
			str = Assets.scripts.com.sellelio.pk.service.GameServer.OnCheckRole("RoleType" + i);
			if(str=="1")
			{
				OnSelect_1(i);
			}else{
				OnSelect_2(i);
				
			}
		}
	}
	/// <summary>
	/// Prop tab: only rows 0 to 2 are shown, with fixed prices of 600, 600 and 400 and a count of
	/// each prop taken from ReadWriteData.RoleInfo. The buy button always stays shown, because
	/// props can be bought repeatedly.
	/// </summary>
	void Init_4()
	{
		mSelect=4;
		mShow.transform.localPosition=new Vector3(95,200f,0);
		mSpriteSelect.SetActive(false);
		for (int i=0;i<4;i++) {
			for (int j=0;j<4;j++ ) {
				item_level[i,j].gameObject.SetActive(false);
			}
			if(i==0)
			{
				item_label[i].text = "600";
			}
			if(i==1)
			{
				item_label[i].text = "600";
			}
			if(i==2)
			{
				item_label[i].text = "400";
			}
			if(i<3)
			{
				item_imgbtn[i].normalSprite="gou2";
				item_imgbtn[i].hoverSprite="gou2";
				item_imgbtn[i].pressedSprite="gou22";
				item_spritebtn[i].spriteName="gou2";
				item_propNum[i].transform.parent.gameObject.SetActive(true);
				item_propNum[i].text=ReadWriteData.RoleInfo["Prop" + i];
				item_sprite[i].spriteName=Share.strSprite[mSelect-1,i];
				item_spriteExplain[i].text=Share.strSpriteExplain[mSelect-1,i];
				item_spriteName[i].spriteName=Share.strSpriteName[mSelect-1,i];
				OnSelect_2(i);
			}else
			{
				item[i].SetActive(false);
			}
		}
	}
	/// <summary>
	/// Every check is a separate if, so one click runs each branch whose reference or name matches.
	/// Dialog buttons match by reference, while tab and navigation buttons match by GameObject
	/// name.
	/// </summary>
	void Click(GameObject obj)
	{
		if(obj==mNoButton)
		{
			mBuyFail.SetActive(false);
			mTransparentScene.SetActive(false);
		}
		if(obj==mYesButton)
		{
			mBuyFail.SetActive(false);
			mBuyMoneyScene.SetActive(true);
			mTransparentScene.SetActive(true);
		}
		if(obj==mBuyMoney)
		{
			mBuyMoneyScene.SetActive(true);
			mTransparentScene.SetActive(true);
		}
		if(obj==mCloseBuyMoneyScene)
		{
			mBuyMoneyScene.SetActive(false);
			mTransparentScene.SetActive(false);
		}
		if(obj.name=="BeginGame")
		{
			Share.mUIManager.showUI(1);
			Share.mUIManager.DestroyUI(3);
			
		}
		if(obj.name=="ReturnBack")
		{
			Share.mUIManager.showUI(0);
			Share.mUIManager.DestroyUI(3);
			Assets.scripts.com.sellelio.pk.manager.DecYeZiManager.getInstance().ShowMenuStyle ();
		}
		
		// Clicking the overlay only dismisses the purchase-success message; DisapperBuyMessage
		// ignores the click otherwise, so the fail dialog stays open.
		if(obj.name=="TransparentScene")
		{
			DisapperBuyMessage();
		}
		if(obj.name=="Ability")
		{
			Init_1();
		}
		if(obj.name=="Skill")
		{
			Init_2();
		}
		if(obj.name=="SelectRole")
		{
			Init_3();
		}
		if(obj.name=="Prop")
		{
			Init_4();
		}
		for (int i=0;i<4;i++) {
			if(obj==item[i])
			{
				// On the Role tab a hidden buy button marks an owned role, so only owned roles can
				// become the default.
				if(mSelect==3&&item_btn[i].activeSelf==false)
				{
					mSpriteSelect.SetActive(true);
					mSpriteSelect.transform.localPosition =new Vector3(200f,item[i].transform.localPosition.y,0);
					// DefaultRole is stored one-based; "0" means none, which is why Init_3 skips
					// the marker for it and subtracts one for the row.
					ReadWriteData.RoleInfo["DefaultRole"]=(i+1).ToString ();
					ReadWriteData.WriteFile ("DefaultRole");
				}
			}
			if(obj==item_btn[i])
			{
				// The balance is read back from the label text, not from Share.mMoney. For
				// example, 7000 money and a 7200 price give a = -200, which opens the BuyFail
				// dialog instead.
				int a = int.Parse(mMoney.text) - int.Parse(item_label[i].text);
				if(a>=0)
				{
					mMoney.text = a.ToString();
					Share.mMoney = int.Parse(mMoney.text);
					ReadWriteData.RoleInfo["Money"]=mMoney.text;
					ReadWriteData.WriteFile ("Money");
					Assets.scripts.com.sellelio.pk.manager.SoundsManager.getInstance().PlayDeductGold();
					// The item id numbers the sixteen rows across the tabs: tab 3, row 1 gives
					// 4*2+2 = 10.
					Assets.scripts.com.sellelio.pk.service.GameServer.buyItem(4*(mSelect-1)+(i+1),1,int.Parse(item_label[i].text));
					OnSelect(i);
				}else{
					mBuyFail.SetActive(true);
					mBuySucceed.SetActive(false);
					mTransparentScene.SetActive(true);
				}
			}
		}
	}
	/// <summary>
	/// Applies a successful purchase for the current tab to ReadWriteData.RoleInfo, writes each
	/// changed key to file, and updates the row.
	/// </summary>
	void OnSelect(int i)
	{
		switch(mSelect)
		{
		case 1:
			// t is the level before the purchase. For example, t = 2 fills star index 2 (the
			// third), stores 3, and shows the next price of 1800*4 = 7200.
			int t=int.Parse(ReadWriteData.RoleInfo["Ability"+i]);
			ReadWriteData.RoleInfo["Ability"+i]=(t+1).ToString();
			item_label[i].text = (1800*(t+2)).ToString();
			
			item_level[i,t].spriteName="xing";
			
			ReadWriteData.WriteFile("Ability"+i);
			ReadWriteData.WriteFile("Money");
			// t = 3 means level 4 was just reached, so no further upgrade is offered.
			if(t==3)
			{
				OnSelect_1(i);
			}
			break;
		case 2:
			ReadWriteData.RoleInfo["Skill"+i]="1";
			ReadWriteData.WriteFile("Skill"+i);
			OnSelect_1(i);
			break;
		// Buying a role also makes it the default and moves the marker to its row.
		case 3:
			ReadWriteData.RoleInfo["RoleType"+i]="1";
			ReadWriteData.WriteFile("RoleType"+i);
			mSpriteSelect.SetActive(true);
			mSpriteSelect.transform.localPosition =new Vector3(200f,item[i].transform.localPosition.y,0);
			ReadWriteData.RoleInfo["DefaultRole"]=(i+1).ToString ();
			ReadWriteData.WriteFile ("DefaultRole");
			
			OnSelect_1(i);
			break;
		// Props are counted rather than owned: the count rises by one and the success message
		// appears, then Invoke hides it 0.5 s later.
		case 4:
			ReadWriteData.RoleInfo["Prop"+i]=(int.Parse(ReadWriteData.RoleInfo["Prop"+i])+1).ToString();
			ReadWriteData.WriteFile("Prop"+i);
			item_propNum[i].text=ReadWriteData.RoleInfo["Prop" + i];
			mBuySucceed.SetActive(true);
			mTransparentScene.SetActive(true);
			Invoke("DisapperBuyMessage",0.5f);
			break;
		}
	}
	/// <summary>
	/// Hides the success message and its overlay only if the success message is up; both the
	/// delayed Invoke and an overlay click call it.
	/// </summary>
	void DisapperBuyMessage()
	{
		
		if(mBuySucceed.activeSelf==true)
		{
			mBuySucceed.SetActive(false);
			mTransparentScene.SetActive(false);
		}
	}
	/// <summary>
	/// Marks row i as owned or maxed by hiding its price group and buy button; Click relies on the
	/// button's hidden state on the Role tab.
	/// </summary>
	void OnSelect_1(int i)
	{
		item_label[i].gameObject.transform.parent.gameObject.SetActive(false);
		item_btn[i].SetActive(false);
	}
	/// <summary>
	/// Shows row i's price group and buy button so the row can be bought.
	/// </summary>
	void OnSelect_2(int i)
	{
		item_label[i].gameObject.transform.parent.gameObject.SetActive(true);
		item_btn[i].SetActive(true);
	}
	/// <summary>
	/// Removes the same handlers Start added, including both handlers on each row.
	/// </summary>
	void OnDestroy()
	{
		UIEventListener.Get(mReturnBack).onClick-=Click;
		UIEventListener.Get(mAbility).onClick-=Click;
		UIEventListener.Get(mSkill).onClick-=Click;
		UIEventListener.Get(mSelectRole).onClick-=Click;
		UIEventListener.Get(mProp).onClick-=Click;
		UIEventListener.Get(mBeginGame).onClick-=Click;
		UIEventListener.Get(mNoButton).onClick-=Click;
		UIEventListener.Get(mYesButton).onClick-=Click;
		UIEventListener.Get(mBuyMoney).onClick-=Click;
		UIEventListener.Get(mCloseBuyMoneyScene).onClick-=Click;
		UIEventListener.Get(mTransparentScene).onClick-=Click;
		for (int i=0;i<4;i++) {
			UIEventListener.Get(item_btn[i]).onClick-=Click;
			UIEventListener.Get(item[i]).onClick-=Click;
		}
	}
}
