/*
 * Moves one falling leaf decoration under a varying sideways wind and a slightly jittered fall
 * speed. ConfigData must be called first to set the speeds and wind direction. Each frame Update
 * then shifts the leaf. Once the leaf is off screen, Update adds its DecYeZi to the shared hide
 * list and deactivates it.
 */
using UnityEngine;

using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.cache;

public class DecYeZiMove : MonoBehaviour {

	private float windAverSpeed;   //平均风力大小（由游戏等级获得）
	private float windSpeedRange;  //风力大小变化幅度
	private int windDirection;     //风向 （0：小于90度，210~180    1：大于90度，360~150）
	private float windComeDuration; //风来的时间间隔

	private float yeZiSpeedX;    //落叶飘落速度
	private float yeZiSpeedY;    //下落速度
	private float preFallTime;   //落叶变化时间
	private float yeZiAverSpeedY;  //落叶平均下落速度（由游戏等级获得）
	private UISprite mSprite;
	private UISpriteAnimation mAnimation;
	private DecYeZi mYezi;
	private Transform mTransform;

	void Awake() {
		mTransform = transform;
	}

	void Start () {
	
	}
	
	void Update () {

		if ((windDirection == 1 && mTransform.localPosition.x - Camera.main.transform.localPosition.x < -500.0F) || mTransform.localPosition.y < -350.0F) {
			ResourceCache.getInstance().YeziManagerClass.YeziHideList.Add(mYezi);
			mTransform.gameObject.SetActive(false);
			return;
		}

		// Every windComeDuration (2 s), a new horizontal speed is picked within ±60% of the
		// average wind.
		if (Time.time - preFallTime > windComeDuration) {
			preFallTime = Time.time;
			yeZiSpeedX = windAverSpeed + Random.Range(-1.0F * windSpeedRange, 1.0F * windSpeedRange);
		}
		// Fall speed is rerolled every frame within -2% to +3% of the average, so it runs slightly
		// above the average overall.
		yeZiSpeedY = yeZiAverSpeedY + Random.Range(-0.02F * yeZiAverSpeedY,  0.03F * yeZiAverSpeedY);
		mTransform.localPosition -= new Vector3(60.0F * yeZiSpeedX * Time.deltaTime, 60.0F * yeZiSpeedY * Time.deltaTime, 0);

	}

	public void ConfigData(DecYeZi yezi,float yzSpeed, float windSpeed, int windDire) {
		mYezi = yezi;
		yeZiAverSpeedY = yzSpeed * 0.02F;
		// windDire 0 becomes 1, and windDire 1 becomes 0, which zeroes the wind. With direction 1,
		// windSpeed 5 gives an average x speed of 0.1, which is 6 units per second leftward.
		windDirection = 1 - windDire;
		windAverSpeed = windSpeed * 0.02F * windDirection;  //假如大于0，则每次落叶X方向速度加上windSpeed。
		windSpeedRange = windAverSpeed * 0.6F;
		windComeDuration = 2.0F;
	}

	
	
}
