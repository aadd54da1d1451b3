/*
 * Shows the skill charge on the skill button. The fill sprite tracks the power value, the icon
 * switches between charge tiers, and two effect objects are toggled to match. Other code reaches
 * it through a static instance set in Awake. A click is forwarded to SkillPower unless the icon is
 * in its unusable state.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.constant;

public class SkillButtonManager : MonoBehaviour {

	private const string SkillOffName = "jineng";
	private const string SkillHYZName = "jineng1";
	private const string SkillJTCName = "jineng2";
	private const string SkillOffUse = "jineng02";

	[SerializeField]
	private GameObject FrontGround;

	[SerializeField]
	private GameObject SkillIcon;

	//END技能爆炸
	public GameObject E_HunYin;					//  HunYin
	public GameObject E_TuCi;					//  TuCi
	private UISprite PowerSprite;

	private UISprite SkillSprite;

	/// <summary>
	/// Set in Awake to the most recently awakened instance; Instance() returns null before any
	/// Awake.
	/// </summary>
	private static SkillButtonManager self = null;

	void Awake() {

		self = this;

		PowerSprite = FrontGround.GetComponent("UISprite") as UISprite;

		SkillSprite = SkillIcon.GetComponent("UISprite") as UISprite;
	}

	public static SkillButtonManager Instance() {
		return self;
	}

	public void SetPowerValueDisplay(float power) {

		// fillAmount runs from 0 to 1 as power approaches Constant.SkillPowerMaxValue.
		PowerSprite.fillAmount = power / Constant.SkillPowerMaxValue;

		// At 40 or more the jineng2 icon and TuCi effect show, from 20 the jineng1 icon and HunYin
		// effect, and below 20 neither effect; for example, power 25 picks jineng1 with HunYin on.
		// The else branches re-sync the effects when the icon already matches. Any icon outside
		// the current tier, including jineng02, is replaced.
		if(power >= 40f)
		{
			if(SkillSprite.spriteName != SkillJTCName)
			{
				SkillSprite.spriteName = SkillJTCName;
				E_TuCi.SetActive(true);
				E_HunYin.SetActive(false);
			}
			else if(!E_TuCi.activeSelf)
			{
				E_TuCi.SetActive(true);
				E_HunYin.SetActive(false);	
			}
		}
		else if(power >= 20f)
		{
			if(SkillSprite.spriteName != SkillHYZName)
			{
				SkillSprite.spriteName = SkillHYZName;
				E_HunYin.SetActive(true);
				E_TuCi.SetActive(false);
			}else if(!E_HunYin.activeSelf)
			{
				E_HunYin.SetActive(true);
				E_TuCi.SetActive(false);	
			}
		}
		else
		{
			if(SkillSprite.spriteName != SkillOffName)
			{
				SkillSprite.spriteName = SkillOffName;
				E_HunYin.SetActive(false);
				E_TuCi.SetActive(false);
			}
			else if(E_HunYin.activeSelf || E_TuCi.activeSelf)
			{
				E_HunYin.SetActive(false);
				E_TuCi.SetActive(false);	
			}
		}
	}

	public void SetSkillIconType(int type) {

		// This check stands apart from the chain below, so the chain is still evaluated after it.
		if(type == Constant.Skill_OFFUSE_ID){
			if(SkillSprite.spriteName != SkillOffUse){
				SkillSprite.spriteName = SkillOffUse;
			}
		}
		if(type == Constant.Skill_JTC_ID)
		{
			if(SkillSprite.spriteName != SkillJTCName) {
				
				SkillSprite.spriteName = SkillJTCName;
			}
		}
		else if(type == Constant.Skill_HYZ_ID)
		{
			if(SkillSprite.spriteName != SkillHYZName) {
				
				SkillSprite.spriteName = SkillHYZName;
			}
		}
		else if(type == Constant.Skill_OFF_ID)
		{
			if(SkillSprite.spriteName != SkillOffName) {
				
				SkillSprite.spriteName = SkillOffName;
			}
		}
	}

	void OnClick() {
		OnSkillButtonPressed();
	}

	public void OnSkillButtonPressed() {

		// jineng02 marks the button as unusable, so clicks are ignored while it shows.
		if(SkillSprite.spriteName != SkillOffUse && (SkillPower.Instance()) != null) {
			
			SkillPower.Instance().OnUseSkillButtonClicked();
			if(Share.isGuidance) {
				UIDisplay.Instance.GuidanceDisappearSkillButton();
				PlayerMove.Instance.CheckLastGuidanceJob();
			}
		}
	}
}
