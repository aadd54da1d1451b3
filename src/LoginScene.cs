using UnityEngine;

/// <summary>
/// Login scene script; it has no behaviour of its own.
/// </summary>
public class LoginScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
