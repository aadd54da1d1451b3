/*
 * Advances the UITexture material's horizontal texture offset by _Speed per second (default 0.1)
 * whenever the game is not paused.
 */
using UnityEngine;

using Assets.scripts.com.sellelio.pk.service;

public class ScrollingByOffset : MonoBehaviour 
{
	private Material _ScrollMaterial;
	
	[SerializeField]
	private float _Speed = 0.1f;
	
	void Start()
	{
		_ScrollMaterial = GetComponent<UITexture>().material;
	}
	
	void Update () 
	{	        
		if (!GameServer.IsGamePause) {
			_ScrollMaterial.mainTextureOffset += new Vector2(_Speed * Time.deltaTime, 0);
		}
	}
}
