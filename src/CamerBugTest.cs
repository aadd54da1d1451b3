/*
 * Moves the attached transform at moveSpeed units per second, horizontally or vertically, and logs
 * realtimeSinceStartup timestamps for clicks, mouse button changes and audio playback time.
 */
using UnityEngine;

public class CamerBugTest : MonoBehaviour 
{
	[SerializeField]private bool HorizonMove = false;
	[SerializeField]private float moveSpeed;

	private Transform  mTransform;

	void  Start ()
	{
		// Caches the transform so the movement code reuses the stored reference.
		mTransform = transform;
	
	}
	

	void Update ()
	{
	}

	void loopMove()
	{
		if (HorizonMove) 
		{
			// Multiplying by deltaTime makes moveSpeed a rate per second rather than per frame.
			mTransform.localPosition += new Vector3(moveSpeed * Time.deltaTime,0,0);
		}else{
			mTransform.localPosition += new Vector3(0,moveSpeed * Time.deltaTime,0);
		}
	}

	void  OnClick()
	{
		Debug.Log("Enter OnClick_time:" + Time.realtimeSinceStartup);
	}

	void ClickCheck()
	{
		//鼠标左键
		if (Input.GetMouseButtonDown(0))
		{
			Debug.Log("Enter GetMouseButtonDown_time:" + Time.realtimeSinceStartup);
		}

		//鼠标左键
		if (Input.GetMouseButtonUp(0))
		{
			Debug.Log("Enter GetMouseButtonUp_time:" + Time.realtimeSinceStartup);
		}

		// audio is Unity's Component shortcut to the AudioSource, null when none is attached.
		if (audio != null) 
		{
			Debug.Log("Audio time: " + audio.time + "  |  realTime: " + Time.realtimeSinceStartup);
		}
	}

}
