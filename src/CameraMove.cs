/*
 * Exposes Constant.SkillSpeedScale through the static MoveScale property, which reads and writes
 * that shared value directly; Start and Update are empty.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.manager;


public class CameraMove : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {

	}

	//修改移动速度，方便单独技能快速查看效果

	public static float MoveScale
	{
		set { Constant.SkillSpeedScale = value; }
		get { return Constant.SkillSpeedScale; }
	}
}
