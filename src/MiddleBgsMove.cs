/*
 * Moves one of two middle background pieces. Once it passes Constant.MID_BG_MOVE_LEFT_EDGE
 * relative to the camera, it is placed right after the other piece, so the two pieces alternate.
 */
using UnityEngine;

using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.cache;

public class MiddleBgsMove : MonoBehaviour {
	
	[SerializeField]
	private Transform TheOtherMidBg;
	private Transform mTransform;
	private Vector3 gapVect;

	void Start () {

		mTransform = transform;				
		// The gap is half of each piece's x scale, which places them edge to edge; for example,
		// scales 800 and 600 give 700.
		gapVect = new Vector3(TheOtherMidBg.transform.localScale.x * 0.5f + mTransform.localScale.x * 0.5f, 0, 0);

	}
	
	void Update () {

		if (!GameServer.IsGamePause) {
			midBgKeepMove();
		}
	}

	void midBgKeepMove() {
		if (mTransform.localPosition.x - Camera.main.transform.localPosition.x <= Constant.MID_BG_MOVE_LEFT_EDGE){
			mTransform.localPosition = TheOtherMidBg.transform.localPosition + gapVect;

		} else {
			// Subtracting the negated speed adds MID_BG_MOVE_SPEED * SkillSpeedScale per second to
			// x.
			mTransform.localPosition -=  new Vector3(-Constant.MID_BG_MOVE_SPEED * Constant.SkillSpeedScale * Time.deltaTime, 0, 0);
		}
	}

}
