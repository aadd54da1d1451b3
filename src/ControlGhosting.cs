/*
 * Leaves a trail of four afterimages behind the player while the sky scene is active. Every 0.15
 * seconds a child sprite, chosen in turn, copies the player's position and current sprite. It is
 * shown 0.1 seconds later, pushes the other ghosts left and fades out through
 * ControlGhostingAlpha. Outside the sky scene all four are hidden.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.service;
using UnityEngine.UI;

public class ControlGhosting : MonoBehaviour
{
    private GameObject[] mGhosting = new GameObject[4];
    private ControlGhostingAlpha[] mGhostingAlpha = new ControlGhostingAlpha[4];
    public static ControlGhosting Instance = null;
    private int ghostCount;
    private float mTime = -1;
    // Use this for initialization
	void Start ()
    {	
        Instance = this;
	    for(int i = 0;i< 4;i++)
	    {
            // Expects children named Sprite0 to Sprite3, each carrying a ControlGhostingAlpha.
            mGhosting[i] = this.transform.FindChild("Sprite" + i).gameObject;
            mGhostingAlpha[i] = mGhosting[i].GetComponent<ControlGhostingAlpha>();
	    }
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (GameServer.InSkyScene)
	    {
            // A value of -1 marks mTime as unset, so the first sky frame stores the current time
            // and the first ghost appears 0.15 seconds later.
            if (mTime == -1)
                mTime = Time.time;
	        if(Time.time >= (mTime+0.15f))
	        {
	            OnControlGhosting();
	        }
	    }
	    else
	    {
	        for (int i = 0; i < 4; i++)
	        {
                mGhosting[i].SetActive(false);
	        }
	    }
    }
    private void OnControlGhosting()
    {
        mTime = Time.time;
        // The slot is ghostCount modulo 4, cycling 0, 1, 2, 3, and the ghost is placed 50 units
        // left of the player plus the camera offset.
        mGhosting[ghostCount%4].transform.localPosition = PlayerCache.getInstance().Player.GameObject.transform.localPosition + Camera.main.transform.localPosition - new Vector3(50, 0, 0);
        mGhostingAlpha[ghostCount%4].GetComponent<UISprite>().spriteName = PlayerCache.getInstance().Player.Sprite.spriteName;
        // Shown 0.1 seconds later; ghostCount is only advanced in ShowGhosting, so both use the same
        // slot.
        Invoke("ShowGhosting", 0.1f);
    }
    private void ShowGhosting()
    {
        mGhosting[ghostCount % 4].SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            // Each new ghost moves the other ghosts a further 50 units left, so older ones trail
            // farther behind.
            if(i!=(ghostCount%4)&&mGhosting[ghostCount%4].activeSelf)
            mGhosting[i].transform.localPosition -= new Vector3(50, 0, 0);
        }
        mGhostingAlpha[ghostCount % 4].OnControlGhostingAlpha();
        ghostCount++;
    }
}
