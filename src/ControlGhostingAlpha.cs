/*
 * Fades one ghost sprite to invisible and then restores its alpha so it can be reused.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.service;

public class ControlGhostingAlpha : MonoBehaviour
{
    public UISprite mSprite;
    // Use this for initialization
	void Start ()
	{
        mSprite = gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () 
   {
	}

    public void OnControlGhostingAlpha()
    {
        // Lowers alpha by 0.01 every 0.01 seconds, so from 0.6 it takes about 60 ticks to reach
        // zero, after which alpha is reset to 0.6 and the repeat is cancelled.
        InvokeRepeating("ChangeAlpha",0.01f,0.01f);
    }

    void ChangeAlpha()
    {
        mSprite.alpha -= 0.01f;
        if (mSprite.alpha <= 0)
        {
            mSprite.alpha = 0.6f;
            CancelInvoke("ChangeAlpha");
        }
    }
}
