/*
 * Builds the ranking list at start by creating one row prefab per RankInfo entry, in list order.
 * It fills each row's labels and marks the first three rows with medal sprites.
 */
using UnityEngine;

public class RankBehaviour : MonoBehaviour {

	void Start () {
		for(int i = 0;i<ReadWriteData.RankInfo.Count;i++)
		{	
			GameObject gb = getGameObj("PreFab/UI/Rank",this.gameObject);
			// Rows step down 60 units from y=40: row 0 sits at 40, row 1 at -20 and row 2 at -80.
			gb.transform.localPosition = new Vector3(-150,40-60 * i,-1);
			gb.transform.FindChild("KillArmyNum").GetComponent<UILabel>().text = ReadWriteData.RankInfo[i].killArmyNum.ToString();
			gb.transform.FindChild("Number").GetComponent<UILabel>().text = (i+1).ToString();
			gb.transform.FindChild("Score").GetComponent<UILabel>().text = ReadWriteData.RankInfo[i].score.ToString();
			UnityEngine.GameObject sGameObject = gb.transform.FindChild("Sprite").gameObject;
			UISprite us = sGameObject.GetComponent<UISprite>();
			switch(i)
			{
			case 0:
				sGameObject.SetActive(true);
				us.spriteName = "paihang1";
				break;
			case 1:
				sGameObject.SetActive(true);
				us.spriteName = "paihang2";
				break;
			case 2:
				sGameObject.SetActive(true);
				us.spriteName = "paihang3";
				break;
			default:
				sGameObject.SetActive(false);
				break;
			}
		}
		// Runs after all rows exist, so the draggable panel resets against the new content.
		GetComponent<UIDraggablePanel>().ResetPosition();
	}

	GameObject getGameObj(string path,GameObject parentObj)
	{
        var gameobj = Instantiate(Resources.Load(path)) as UnityEngine.GameObject;
        // Assigning parent keeps the world transform, so scale and local position are reset
        // afterwards to place the row relative to the list.
        gameobj.transform.parent = parentObj.transform;
        gameobj.transform.localScale = Vector3.one;
        gameobj.transform.localPosition = Vector3.zero;
		return gameobj;
	}
}
