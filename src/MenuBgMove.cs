/*
 * Scrolls a UITexture's material offset horizontally. When FollowCamera is set, it also keeps the
 * parent at the camera's position, so the background stays fixed in view while its texture moves.
 * Scrolling stops only while the sky scene is paused.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.manager;

public class MenuBgMove : MonoBehaviour {

	public enum DIRECTION{
		LEFT = -1,
		RIGHT = 1,
		NO = 0
	}
	public DIRECTION moveDirection = DIRECTION.LEFT;
	public float moveSpeed = 1;

	public bool FollowCamera = true;

	private Material mMaterial;
	private Transform mParentTf;

	void Awake() {
		mMaterial = GetComponent<UITexture>().material;
		mParentTf = transform.parent;
	}

	void Start () {
	
	}
	
	void Update () {

		if (GameServer.InSkyScene && SkyManager.getInstance().IsPause) {
			return;
		}

		// LEFT (-1) increases the offset, RIGHT decreases it and NO stops scrolling. At speed 1
		// the offset changes by 0.02 per second.
		mMaterial.mainTextureOffset -= new Vector2((int)moveDirection * moveSpeed * 0.02F * Time.deltaTime, 0);

		if (FollowCamera && mParentTf.localPosition != Camera.main.transform.localPosition)
		{
			mParentTf.localPosition = Camera.main.transform.localPosition;
		}
	}

}
