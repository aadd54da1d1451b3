/*
 * Shows a warning marker for an incoming enemy, placing it at the enemy's height relative to the
 * camera, clamped to ±320, while its x wobbles in a small band. The marker does nothing until
 * AttachEnemy supplies an enemy and sets enable. After that, each unpaused frame Update moves the
 * marker and then checks whether to remove it. In the sky scene only the child graphic is hidden.
 * The marker destroys itself once the enemy is gone, inactive, or less than 460 units ahead of the
 * camera in x.
 */
using UnityEngine;


using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.manager;

public class AlertPointAction : MonoBehaviour {

	private Transform mTransform;
	private GameObject mChildObject;
	private float leftEdge = -12.0F;
	private float rightEdge;
	private float moveSpeed = 2.0F;
	private bool isMoveRight;
	private bool enable;

	private Enemy followedEnemy;

	void Start () {
		mTransform = transform;
		mChildObject = transform.GetChild(0).gameObject;
		// Parks the marker far below the view at y -500, because Update does nothing until an
		// enemy is attached.
		mTransform.localPosition = new Vector3(0, -500, 0);
	}
	
	void Update () {
		if (!enable) {
			return;
		}

		if (GameServer.InSkyScene) {//切换云端场景，警示图标隐藏
			if (mChildObject.activeInHierarchy) {
				mChildObject.SetActive(false);
			}
			return;
		}

		if (!GameServer.IsGamePause) {
			if (!mChildObject.activeInHierarchy) {
				mChildObject.SetActive(true);
			}
			alertPointMove();
			destroyCheck();
		}
	}

	void alertPointMove() {
		if (followedEnemy == null) {
			return;
		}

		// The y is rewritten only when it differs from the enemy's camera-relative y, and not
		// while it is already pinned at 320 with the enemy still above 320. For example, relative
		// y 400 gives 320, -500 gives -320 and 100 gives 100.
		if (mTransform.localPosition.y != followedEnemy.GameObject.transform.localPosition.y - Camera.main.transform.localPosition.y) {
			if (mTransform.localPosition.y != 320.0F || followedEnemy.GameObject.transform.localPosition.y - Camera.main.transform.localPosition.y <= 320.0F) {
				if (followedEnemy.GameObject.transform.localPosition.y - Camera.main.transform.localPosition.y > 320.0F) {
					mTransform.localPosition = new Vector3(mTransform.localPosition.x, 320.0F, mTransform.localPosition.z);
				} else if (followedEnemy.GameObject.transform.localPosition.y - Camera.main.transform.localPosition.y < -320.0F) {
					mTransform.localPosition = new Vector3(mTransform.localPosition.x, -320.0F, mTransform.localPosition.z);
				} else {
					mTransform.localPosition = new Vector3(mTransform.localPosition.x, followedEnemy.GameObject.transform.localPosition.y - Camera.main.transform.localPosition.y, mTransform.localPosition.z);
				}
			}
		}

		// x wobbles between leftEdge (-12) and rightEdge, which starts at 0. Crossing either edge
		// snaps x back inside and reverses direction. With moveSpeed 2 the step is 2 * 30 = 60
		// units per second.
		if (mTransform.localPosition.x < leftEdge) {
			mTransform.localPosition = new Vector3(leftEdge, mTransform.localPosition.y, mTransform.localPosition.z);
			isMoveRight = !isMoveRight;
		} else if (mTransform.localPosition.x > rightEdge) {
			mTransform.localPosition = new Vector3(0, mTransform.localPosition.y, mTransform.localPosition.z);
			isMoveRight = !isMoveRight;
		} else {
			if (isMoveRight) {
				mTransform.localPosition += new Vector3(moveSpeed * 30.0F * Time.deltaTime, 0, 0);
			} else if (!isMoveRight) {
				mTransform.localPosition -= new Vector3(moveSpeed * 30.0F * Time.deltaTime, 0, 0);
			}
		}

	}

	void destroyCheck() {

		if (followedEnemy == null) {
			enable = false;
			Destroy(gameObject);
			return;
		}

		// A camera-relative enemy x below 460 ends the warning, and so does an inactive enemy. The
		// sound plays only when the enemy is still active.
		if (followedEnemy.GameObject.transform.localPosition.x - Camera.main.transform.localPosition.x < 460.0F 
		    || !followedEnemy.GameObject.activeInHierarchy) {

			if (followedEnemy.GameObject.activeInHierarchy) {
				SoundsManager.getInstance().PlayFeibiaoSound();
			}
			followedEnemy = null;

			enable = false;
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Must be called after the marker is instantiated. Until then, Update returns at once and the
	/// marker stays parked.
	/// </summary>
	public void AttachEnemy(Enemy enemy) {
		followedEnemy = enemy;
		enable = true;
	}

}
