/*
 * Scrolls a layer of foreground decorations and drops one of them ahead of the camera each time
 * the camera advances more than generateLength units. When GameServer.sceneId changes, Update
 * resets the layer and sets the sprite names and scales for that scene. Scenes -1 and 0 use four
 * objects, and scenes 1 and 2 use three. Decorations are chosen at random, avoiding an immediate
 * repeat of the previous one. The static mTransform lets ResetFrontDecMove reset the instance from
 * outside.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.service;

public class FrontDecMove : MonoBehaviour {

	public GameObject[] DecObjectArray;
	public int moveSpeed = 1;
	public int generateLength = 1000;

	/// <summary>
	/// Offset of a newly placed decoration from the layer: 1000 units right and at y -290.
	/// </summary>
	private Vector3 addDecPos = new Vector3(1000, -290, 0);

	/// <summary>
	/// Static, so it is shared by all instances; the scene setup runs only when GameServer.sceneId
	/// changes.
	/// </summary>
	public static int sceneId = -1;
	/// <summary>
	/// Static, so with more than one instance it refers to whichever instance woke last.
	/// </summary>
	private static Transform mTransform;
	private Vector3 preGenPosition;
	private int preIndex;

	void Awake() {
		mTransform = transform;
		ResetFrontDecMoveData();
	}

	void Update () {

		// sceneId is static, so the first instance to see a scene change performs this setup and
		// any other instance skips it.
		if (GameServer.sceneId != sceneId) {
			sceneId = GameServer.sceneId;

			ResetFrontDecMoveData();

			UISprite preSprite = null;

			switch(GameServer.sceneId){
			
				case -1:
				case 0:
				{
					// Object 3 keeps its existing scale; only its sprite name is set.
					for(int i = 0; i < 4; ++i){
						DecObjectArray[i].SetActive(true);
						preSprite = DecObjectArray[i].transform.Find("Sprite").GetComponent<UISprite>();
						switch(i){
						
							case 0:{
								preSprite.spriteName = "dec4";
 	                            preSprite.gameObject.transform.localScale = new Vector3(148f,125f,0);
								break;
							}
							case 1:{
								preSprite.spriteName = "dec1";
 	                            preSprite.gameObject.transform.localScale = new Vector3(224f,148f,0);
								break;
							}
							case 2:{
								preSprite.spriteName = "dec2";
        		                preSprite.gameObject.transform.localScale = new Vector3(249f,203f,0);
								break;
							}
							case 3:{
								preSprite.spriteName = "dec3";
                                break;
							}
						}
						
					}
					break;
				}
				case 1:{
					// Scenes 1 and 2 hide the fourth object, so the indices picked later stay
					// within 0 to 2.
					DecObjectArray[3].SetActive(false);						
					for(int i = 0; i < 3; ++i){
						DecObjectArray[i].SetActive(true);
						preSprite = DecObjectArray[i].transform.Find("Sprite").GetComponent<UISprite>();
						switch(i){
							
							case 0:{
								preSprite.spriteName = "object1";
								preSprite.gameObject.transform.localScale = new Vector3(249f,110f,0);
								break;
							}
							case 1:{
								preSprite.spriteName = "object2";
								preSprite.gameObject.transform.localScale = new Vector3(299f,153f,0);
								break;
							}
							case 2:{
								preSprite.spriteName = "object3";
								preSprite.gameObject.transform.localScale = new Vector3(502f,128f,0);
								break;
							}
						}
					}
					break;
				}
				case 2:{
					DecObjectArray[3].SetActive(false);						
					for(int i = 0; i < 3; ++i){
						DecObjectArray[i].SetActive(true);
						preSprite = DecObjectArray[i].transform.Find("Sprite").GetComponent<UISprite>();
						switch(i){
							
							case 0:{
								preSprite.spriteName = "obj1";
								preSprite.gameObject.transform.localScale = new Vector3(120f,194f,0);
								break;
							}
							case 1:{
								preSprite.spriteName = "obj2";
								preSprite.gameObject.transform.localScale = new Vector3(89f,95f,0);
								break;
							}
							case 2:{
								preSprite.spriteName = "obj3";
								preSprite.gameObject.transform.localScale = new Vector3(215f,111f,0);
								break;
							}
						}
					}
					break;
				}

			
			}

		}

		if (!GameServer.IsGamePause){
			mTransform.localPosition -= new Vector3(moveSpeed * Time.deltaTime, 0, 0);
			// For example, with generateLength 1000 and the last placement at camera x 2000, the
			// next decoration is placed once the camera passes x 3000.
			if (Camera.mainCamera.transform.localPosition.x - preGenPosition.x > generateLength) {
				int generateIndex = 0;

				switch(GameServer.sceneId)
				{
					case -1:
					case 0:
					{
						generateIndex = Random.Range(0, 4);
						// A repeat of the previous pick moves to the next index with wrap-around,
						// so a 3 after a 3 becomes 0.
						if (generateIndex == preIndex) {
							generateIndex = (generateIndex + 1) % 4;
						}
						break;
					}
					case 1:
					{
						generateIndex = Random.Range(0, 3);
						if (generateIndex == preIndex) {
							generateIndex = (generateIndex + 1) % 3;
						}
						break;
					}
					// Scene 2 leaves generateIndex at 0, so object 0 is placed every time.
					case 2:break;
				}

				// The decoration is placed at camera x plus addDecPos plus the layer's own drift.
				DecObjectArray[generateIndex].transform.localPosition = mTransform.localPosition + addDecPos
					+ new Vector3(Camera.mainCamera.transform.localPosition.x, 0, 0);
				preIndex = generateIndex;
				preGenPosition = Camera.mainCamera.transform.localPosition;
			}
		}
	}

	public static void ResetFrontDecMove() {
		mTransform.gameObject.GetComponent<FrontDecMove>().ResetFrontDecMoveData();
	}

	/// <summary>
	/// Resets the layer to z -10 and parks every decoration at (-1000, -300). It then places the
	/// preIndex object at addDecPos and records the camera position as the origin for the next
	/// placement.
	/// </summary>
	private void ResetFrontDecMoveData() {
		mTransform.localPosition = new Vector3(0, 0, -10);
		for (int i = 0;	i < DecObjectArray.Length;	++i)	{
			DecObjectArray[i].transform.localPosition = new Vector3(-1000, -300, 0);
		}
		// For scenes other than 0 and 1, preIndex keeps its previous value; scene 1 draws from 0
		// to 2.
		switch(GameServer.sceneId)
		{
			case 0:
			{
				preIndex = Random.Range(0, 4);
				break;
			}
			case 1:
			{
				preIndex = Random.Range(0, 3);
				break;
			}
			case 2:
			{
				break;
			}
		}

		DecObjectArray[preIndex].transform.localPosition = addDecPos;
		preGenPosition = Camera.mainCamera.transform.localPosition;
	}

}
