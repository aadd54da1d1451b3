/*
 * Charges the player's skill power each frame and turns button clicks into skill use. Update adds
 * power scaled by the Ability0 role value and starts the JZZ skill once power reaches the maximum.
 * It also ends the JTC skill when its end time passes and refreshes the button through
 * SkillButtonManager. Other code reaches the component through the static instance set in Awake
 * and can pause charging with CanAddPower.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.service;

public class SkillPower : MonoBehaviour {

	private static SkillPower self = null;
	
	/// <summary>
	/// Time of the previous Update; it stays -1 until the first frame.
	/// </summary>
	private float powerUpTime = -1f;
	
	private float powerUpValue = 1f;

	public float PowerUpTime {
		set {
			powerUpTime = value;
		}
		get {
			return powerUpTime;
		}
	}

	bool canAddPower = true;

	void Awake() {
		self = this;
	}
	
	public static SkillPower Instance() {
		return self;
	}

	public bool CanAddPower {
		set {
			this.canAddPower = value;
		}
		get {
			return this.canAddPower;
		}
	}

	void Update () {
		if(this.canAddPower){
			updateSkillPower();
		}
		// Stamped after charging, so the next frame adds exactly the time elapsed since this one.
		// It is also stamped while charging is off, so re-enabling charging gives no catch-up
		// gain.
		powerUpTime = Time.time;
		if(CameraMove.MoveScale == 0 && PlayerCache.getInstance().Player.InSkillJTC)
		{
			// While CameraMove.MoveScale is 0, the JTC end time moves forward by each frame's
			// duration, so the skill does not run out during that time.
			PlayerCache.getInstance().Player.EndSkillJTCTime +=Time.deltaTime;
		}
		// The inner check can never pass here, because this outer test already requires
		// Share.flag_s to be false.
		if(PlayerCache.getInstance().Player.InSkillJTC && !Share.flag_s && Time.time >= PlayerCache.getInstance().Player.EndSkillJTCTime){
			if(Share.flag_s && Share.flag_fe){
				SkillButtonManager.Instance().SetSkillIconType(Constant.Skill_JTC_ID);
			}
			SkillManager.Instance().EndSkillJTC();
		}
	}

	void updateSkillPower() {
		// At full power with JZZ active, the method returns without adding power or updating the
		// display.
		if(PlayerCache.getInstance().Player.SkillPowerValue >= Constant.SkillPowerMaxValue){
			if(PlayerCache.getInstance().Player.InSkillJZZ){
				return;
			}
			SkillManager.Instance().UseSkillJZZ();
		} else {
			getUpdateData();
			if(powerUpTime >= 0)
			{
				PlayerCache.getInstance().Player.SkillPowerValue += (Time.time - powerUpTime) * powerUpValue;
			}
			else
			{
				// On the first frame there is no previous time, so a 1/60 second step is assumed.
				PlayerCache.getInstance().Player.SkillPowerValue += 0.016666668f * powerUpValue;
			}
		}
		SkillButtonManager.Instance().SetPowerValueDisplay(PlayerCache.getInstance().Player.SkillPowerValue);
	}

	void getUpdateData() {
		// Sets the rate per second: an Ability0 of 3 gives 1 + 0.3 = 1.3.
		powerUpValue = 1 + 0.1f * float.Parse(GameServer.OnCheckRole("Ability0"));
	}

	public void OnUseSkillButtonClicked() {
		if(GameServer.IsGamePause){
			return;
		}
		// Checked in order: during JZZ with Skill2 at "0", the click switches to JTC. Otherwise
		// power of 40 or more starts JTC, and 20 or more starts HYZ if neither JTC nor HYZ is
		// running. Lower power does nothing.
		if(PlayerCache.getInstance().Player.InSkillJZZ && GameServer.OnCheckRole("Skill2") == "0"){
			SkillManager.Instance().UseSkillJTC();
			SkillManager.Instance().EndSkillJZZ();
		}else if(PlayerCache.getInstance().Player.SkillPowerValue >= 40f && !PlayerCache.getInstance().Player.InSkillJTC){
			SkillManager.Instance().UseSkillJTC();
			SoundsManager.getInstance().PlayButtonClickSound();
		} else if(PlayerCache.getInstance().Player.SkillPowerValue >= 20f && !PlayerCache.getInstance().Player.InSkillJTC && !PlayerCache.getInstance().Player.InSkillHYZ) {
			SkillManager.Instance().UseSkillHYZ();
			SoundsManager.getInstance().PlayButtonClickSound();
		} else {

		}
	}
	
}
