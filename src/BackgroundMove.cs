/*
 * Scrolls a three-piece backdrop left each frame at MoveSpeed units per second, pausing with the
 * game, until its local x reaches -2400. Awake stores itself and its transform in statics and
 * loads textures by scene id, so ResetBackgroundMove needs Awake to have run first.
 */
using UnityEngine;

using Assets.scripts.com.sellelio.pk.service;

public class BackgroundMove : MonoBehaviour {

    public int MoveSpeed = 40;
    /// <summary>
    /// Filled in Awake from children bg0, bg1 and bg2, which SelectBackground indexes.
    /// </summary>
    private UITexture[] mBackground = new UITexture[3];

    public static BackgroundMove getInstance;
    static Transform mTransform = null;

    /// <summary>
    /// Static, so ResetBackgroundMove can clear it without an instance reference.
    /// </summary>
    static bool stopMove;

    void Awake()
    {
        getInstance = this;
        mTransform = transform;
        stopMove = false;
        for (int i = 0; i < 3; i++)
        {
           mBackground[i] = transform.FindChild("bg" + i).GetComponent<UITexture>();
        }

        SelectBackground();
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameServer.IsGamePause  &&  stopMove == false)
        {
            transform.localPosition -= new Vector3(MoveSpeed * Time.deltaTime, 0, 0);

            // At speed 40 from x 0, this takes 60 seconds of unpaused play.
            if (transform.localPosition.x <= -2400)
            {
                stopMove = true;
            }
        }
    }


    public static void ResetBackgroundMove()
    {
        // Restores the position and starts a backdrop that already stopped moving again.
        mTransform.localPosition = new Vector3(0, 0, 2);
        stopMove = false;
    }

    public void SelectBackground()
    {
        // Scene 0 loads a numbered texture per piece; scenes 1 and 2 repeat one texture; other ids
        // change nothing.
        switch (GameServer.sceneId)
        {
           
            case 0:
              
                for (int i = 0; i < 3; i++)
                {
                    mBackground[i].mainTexture = Resources.Load("TexSprites/BackGround/background" + i) as Texture;
                }
                break;

            case 1:
                for (int i = 0; i < 3; i++)
                {
                    mBackground[i].mainTexture = Resources.Load("TexSprites/BackGround/SnowBackground") as Texture;
                }
                break;

            case 2:
                for (int i = 0; i < 3; i++)
                {
                    mBackground[i].mainTexture = Resources.Load("TexSprites/BackGround/DesertBackground") as Texture;
                }
                break;
        }
    }
}
