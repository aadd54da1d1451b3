using UnityEngine;
using Assets.scripts.com.sellelio.pk.service;

/// <summary>
/// Sends a click on this object to GameServer.HotPoint.
/// </summary>
public class HotButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnClick() {
		GameServer.HotPoint();
	}
}
