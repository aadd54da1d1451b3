/*
 * Starts the sprite animation of a hidden enemy once it comes within 500 units, then stops
 * checking until ResetCheckState is called. The script sits on a child of the enemy and reads the
 * parent's position.
 */
using UnityEngine;

using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;

/// <summary>
/// Enemy auto check.用于隐藏的敌人的激活逻辑控制
/// </summary>
public class EnemyAutoCheck : MonoBehaviour {

	private Transform mEnemyTransform;
	private Transform mPlayerTransform;
	private bool mCheckOver;
	private SpriteAnimationController mAnimationController;

	void Awake() {
		mEnemyTransform = transform.parent;
		mAnimationController = transform.GetComponent<SpriteAnimationController>();
		mCheckOver = false;
	}

	void Update () {

		if (GameServer.IsGamePause) {
			return;
		}

		// Checks are skipped after activation and while the enemy's x is negative.
		if (mCheckOver || mEnemyTransform.localPosition.x < 0) {
			return;
		}

		mPlayerTransform = PlayerCache.getInstance().Player.GameObject.transform;

		//Player到Enemy距离少于500的时候，敌人激活，之后就始终处于激活状态。（在BottomActive脚本里面还有根据触发条件进行激活的控制）
		if (mEnemyTransform.localPosition.x - mPlayerTransform.localPosition.x - Camera.main.transform.localPosition.x < 500){
			mCheckOver = true;
			mAnimationController.StartAnimation();
		}
	}

	public void ResetCheckState() {
		mCheckOver = false;
	}
}
