/*
 * Moves its object left each frame at Constant.RoadSpeed units per second along its own local
 * axes, ignoring the game's pause state.
 */
using UnityEngine;

using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.cache;

public class RoadMove : MonoBehaviour {

	private GameObject road;
	

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		road = gameObject;

		road.transform.Translate(Vector3.left * Constant.RoadSpeed * Time.deltaTime);
	}
}
