/*
 * Moves a dart's parent left at 5 * 60 = 300 units per second and spins the dart at 600 degrees
 * per second. It starts and stops the dart sound according to the dart's distance from the camera.
 * On Start it spawns an alert marker under the alert anchor and attaches it to the Enemy stored in
 * ItemMap under the parent's name.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.manager;

public class EnemyDartsAction : MonoBehaviour {
	
	private Transform enemyDartsParent;
	private Transform enemyDarts;
	
	void Start () {
		enemyDartsParent = transform.parent;
		enemyDarts = transform;

		callAlertPoint();
	}
	
	void Update () {

		if (!GameServer.IsGamePause) {

			enemyDartsParent.transform.localPosition -= new Vector3(5.0F * Time.deltaTime * 60, 0, 0);
			enemyDarts.transform.eulerAngles -= new Vector3(0, 0, 600.0F * Time.deltaTime);

			//飞镖离开视角了，停止飞镖音效
			if (Camera.main.transform.localPosition.x - enemyDartsParent.transform.localPosition.x >= 600) {
				if (SoundsManager.getInstance().isPlayFeiBiao) {
					SoundsManager.getInstance().StopFeiBiaoSound();
				}
			} else if (Camera.main.transform.localPosition.x - enemyDartsParent.transform.localPosition.x >= -200
			           && !SoundsManager.getInstance().isPlayFeiBiao) {
				SoundsManager.getInstance().PlayFeibiaoSound();
			}

		} else {
			if (SoundsManager.getInstance().isPlayFeiBiao) {
				SoundsManager.getInstance().StopFeiBiaoSound();
			}
		}
		
	}

	void callAlertPoint(){
		GameObject alertPoint = Instantiate(Resources.Load(Constant.PREFAB_ALERT_POINT_PATH)) as GameObject;
		alertPoint.transform.parent = ResourceCache.getInstance().PanelObject.transform.FindChild(Constant.OBJECT_ALERT_ANCHOR_NAME);
		// The cast requires the ItemMap entry under the parent's name to be an Enemy.
		alertPoint.GetComponent<AlertPointAction>().AttachEnemy((Assets.scripts.com.sellelio.pk.core.Enemy)ResourceCache.getInstance().ItemMap[enemyDartsParent.name]);
	}
	
}
