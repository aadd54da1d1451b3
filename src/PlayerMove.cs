/*
 * Drives the player in a side-scrolling runner. Each frame it turns taps and vertical swipes into
 * jumps or moves between building floors, and it switches building colliders between solid and
 * trigger so the body can pass through floors. It also picks a sprite animation from an integer
 * state and raises the camera to follow the player's height. Input in OnJump sets PlayerStatic and
 * the floor level mCheck, and Update notices state changes and calls PlayAction. Collisions with
 * objects named "road", "downCol" and "upCol" bring the player back to walking, set the level and
 * reset the tap count. In guidance mode a Job counter steps through scripted stages that pause the
 * camera, spawn guide enemies and buildings, and swap hint sprites.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.core;

public class PlayerMove : MonoBehaviour
{
    /// <summary>
    /// Signature of the handler raised from OnTriggerEnter with the Enemy found in
    /// ResourceCache.ItemMap under the collider parent's name.
    /// </summary>
    public delegate void handleColEnemy(Enemy enemy);

    /// <summary>
    /// Static, so handlers stay attached to the class rather than to one player instance; it is
    /// raised only when at least one handler is attached.
    /// </summary>
    public static event handleColEnemy handleColEnemyEvent;

    /// <summary>
    /// The five possible values of PlayerStatic; PlayAction maps each one to a frame rate, a sprite
    /// name prefix and a loop flag.
    /// </summary>
    private const int WalkStatic = 0;
    private const int JumpStatic = 1;
    private const int JumpUpStatic = 2;
    private const int JumpDownStatic = 3;
    private const int DropStatic = 4;

    private UISpriteAnimation mAnimation;
    private UISpriteAnimation yanChenAnimation;
    private UISpriteAnimation shunYiAnimation;
    private UISprite mSprite;
    private UISprite yanChenSprite;
    private UISprite mGuidance;
    private UISprite shunYiSprite;
    private float checkTime;
    /// <summary>
    /// Upper bound on mCount: Start sets it to 3 when role skill "Skill3" is "1" and to 2
    /// otherwise, so that many presses are accepted before the player lands again.
    /// </summary>
    private int jumpCount;
    /// <summary>
    /// Current movement state, one of the constants above; Update compares it with preStatic so
    /// that PlayAction runs once per change.
    /// </summary>
    public int PlayerStatic = WalkStatic;
    /// <summary>
    /// Presses accepted since the last landing; OnJump increments it, each named surface collision
    /// resets it to 0, and GuidanceHandler reads it before that reset.
    /// </summary>
    private int mCount = 0;
    private Rigidbody mRigidbody;
    public static PlayerMove Instance = null;
    private Vector3 mPosition = new Vector3();
    /// <summary>
    /// The value (-1000,-1000,-1000) marks "no pending press"; OnJump compares against a new vector
    /// with the same components, so any other value means a press is being evaluated.
    /// </summary>
    private Vector3 InPosition = new Vector3(-1000, -1000, -1000);
    private Collider mCollider;
    /// <summary>
    /// Set in Start to the single bit of "ButtonLayer"; a press whose ray hits that layer within
    /// 5000 units is not treated as a jump.
    /// </summary>
    private LayerMask mask;
    /// <summary>
    /// Lets only one jump start per press: cleared when a press is accepted and set again on mouse
    /// release.
    /// </summary>
    private bool mTapReleased = true;

    /// <summary>
    /// Also used as the y for guide enemies and as the base of the height thresholds Rdown+110,
    /// Rdown+220 and Rdown+240.
    /// </summary>
    private const int Rdown = -160;//人在平路上，摄影机随人所在高度位置
    /// <summary>
    /// 0 after landing on "road", 1 on "downCol", 2 on "upCol"; an accepted up-swipe increments it
    /// before the climb reaches that floor.
    /// </summary>
    private int mCheck = 0;//检测人是否在该跳或停的范围
    /// <summary>
    /// Height above which OnCheckRoad treats the player as on the upper floor, and the cap for the
    /// level-2 climb in TestPlayerMove.
    /// </summary>
    private const int mBuildingPos = 280;
    /// <summary>
    /// State seen by Update on its previous run; a difference triggers the landing effect and
    /// PlayAction.
    /// </summary>
    private int preStatic = WalkStatic;
    /// <summary>
    /// Camera y is (player y - Rdown) * moveScale; for a player at y 80 that is 240 * 0.369 ≈ 88.6.
    /// </summary>
    private float moveScale = 0.36923078f;
    /// <summary>
    /// Upward speed, in units per second, that TestPlayerMove uses with transform.Translate while
    /// in JumpUpStatic.
    /// </summary>
    private const float testMoveScale = 5.25f;//手点的时候人跳起来的速度是1.5秒时间15厘米，所以由6秒完成40厘米，由此得出此结果;
    /// <summary>
    /// Vertical velocity given on every jump; Start adds Ability3 / 5, so an Ability3 of "5" makes
    /// it 3.
    /// </summary>
    private float JumpHeight = 2;


    /// <summary>
    /// Guidance stage. OnCollisionEnter (through GuidanceHandler), Update, OnJump and
    /// FinishLastGuidanceJob move it forward through values 0 to 7.
    /// </summary>
    private int Job = 0;
    /// <summary>
    /// Gate for GuidanceHandler: jumps and Update set it, and each guidance step that ran clears
    /// it, so each stage reacts to one landing.
    /// </summary>
    private bool check = false;
    /// <summary>
    /// Guide building spawned at stage 1; Update waits for the camera to pass it and the climb and
    /// drop steps toggle its DownCol trigger.
    /// </summary>
    private Building mGuidanceBuild = null;
    /// <summary>
    /// Guide enemy whose x Update compares with the camera in stages 5 and 6.
    /// </summary>
    private Enemy mGuidanceEnemy = null;

    /// <summary>
    /// Found lazily in Update the first time the sky scene is active.
    /// </summary>
    private ParticleSystem playerParticle;

    // Use this for initialization
    void Start()
    {
        // Published as the static Instance so other code can reach the player after Start has run.
        Instance = this;
        preStatic = WalkStatic;
        // float.Parse reads the Ability3 text from ReadWriteData.RoleInfo.
        JumpHeight += (float.Parse(ReadWriteData.RoleInfo["Ability3"])) / 5;
        if (GameServer.OnCheckRole("Skill3") == "1")
        {
            jumpCount = 3;
        }
        else
        {
            jumpCount = 2;
        }
        // The hint sprite lives under the player's parent, while the sprite, animation and effect
        // objects are children of the player.
        mGuidance = this.transform.parent.FindChild("Guidance/Sprite").GetComponent<UISprite>();
        mSprite = this.transform.FindChild("player").GetComponent<UISprite>();
        mAnimation = this.transform.FindChild("player").GetComponent<UISpriteAnimation>();
        // Registers the player's sprite and animation in PlayerCache so other code can read and
        // drive the same components.
        PlayerCache.getInstance().Player.SpriteAnimation = mAnimation;
        PlayerCache.getInstance().Player.Sprite = mSprite;
        PlayerCache.getInstance().Player.ResurgenceByProp = this.transform.FindChild("xishou").gameObject;
        PlayerCache.getInstance().Player.ResurgenceByOneself = this.transform.FindChild("huoqiu").gameObject;

        // The two effect objects are shared from ResourceCache and are repositioned and restarted
        // each time they are shown.
        yanChenAnimation = ResourceCache.getInstance().YanChenObject.transform.GetComponent<UISpriteAnimation>();
        yanChenSprite = ResourceCache.getInstance().YanChenObject.transform.GetComponent<UISprite>();
        shunYiAnimation = ResourceCache.getInstance().ShunYiObject.transform.GetComponent<UISpriteAnimation>();
        shunYiSprite = ResourceCache.getInstance().ShunYiObject.transform.GetComponent<UISprite>();

        mRigidbody = gameObject.GetComponent<Rigidbody>();

        PlayerCache.getInstance().Player.Update_JTC = this.transform.FindChild("updateJTC").gameObject;
        // The "updateJTC" child starts hidden.
        PlayerCache.getInstance().Player.Update_JTC.SetActive(false);
        // Shifts 1 left by the index of "ButtonLayer" to build a single-layer mask for
        // Physics.Raycast.
        mask = 0x1 << LayerMask.NameToLayer("ButtonLayer");

        // In guidance the hint starts on "jc1"; otherwise the whole hint object is hidden.
        if (Share.isGuidance)
        {
            mGuidance.transform.parent.gameObject.SetActive(true);
            mGuidance.spriteName = "jc1";
        }
        else
        {
            mGuidance.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Decides whether an up-swipe may climb. For each active building, buildX = camera x -
    /// building x. Type Atwo qualifies at level 1 in (-100, 440) and at level 0 in (-100, 500);
    /// type Aone qualifies only at level 0, in (-150, 450). For example, camera 1000 and an Atwo at
    /// 700 give 300, which passes at either level. Returns on the first match.
    /// </summary>
    private bool OnCheckJumpUp()
    {
        foreach (Building build in BuildingManager.getInstance().BuildingQueue)
        {
            if (build.GameObject.activeSelf)
            {
                float buildX = 0;
                buildX = Camera.main.transform.localPosition.x - build.getGameObjectLocalPosition().x;
                if (build.Type == EnemyConstant.Building_Atwo && mCheck == 1)
                {
                    if (buildX < 440 && buildX > -100)
                    {
                        return true;
                    }
                }
                else if (build.Type == EnemyConstant.Building_Atwo && mCheck == 0)
                {
                    if (buildX < 500 && buildX > -100)
                    {
                        return true;
                    }
                }
                else if (build.Type == EnemyConstant.Building_Aone && mCheck == 0)
                {
                    if (buildX < 450 && buildX > -150)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Decides whether a down-swipe may drop a floor, and on a match it also makes the colliders
    /// below passable and sets a downward velocity of 5. At level 1 (window 0 to 650) the
    /// building's DownCol becomes a trigger. At level 2 (window 0 to 540) UpCollider becomes a
    /// trigger and DownCol is made solid, so the fall stops on the middle floor.
    /// </summary>
    private bool OnCheckJumpDown()
    {
        foreach (Building build in BuildingManager.getInstance().BuildingQueue)
        {
            if (build.GameObject.activeSelf)
            {
                float buildX = 0;
                buildX = Camera.main.transform.localPosition.x - build.getGameObjectLocalPosition().x;
                if (mCheck == 1)
                {
                    if (buildX < 650 && buildX > 0)
                    {
                        build.DownCol.isTrigger = true;
                        mRigidbody.velocity = new Vector3(0, -5, 0);
                        return true;
                    }
                }
                else if (mCheck == 2)
                {
                    if (buildX < 540 && buildX > 0)
                    {
                        if (build == null)
                        {
                            Debug.Log("build is null");
                        }
                        else if (build.UpCollider == null)
                        {
                            Debug.Log("build pos: " + build.getGameObjectLocalPosition());
                            // A building without an upper collider is logged and skipped, and the
                            // search moves on to the next building.
                            continue;
                        }
                        build.UpCollider.isTrigger = true;
                        build.DownCol.isTrigger = false;
                        mRigidbody.velocity = new Vector3(0, -5, 0);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs while falling outside guidance and makes nearby building floors solid again so the
    /// player lands on them. Above 280 it uses the first nearby building: an Atwo in (0, 440) gets
    /// both colliders solid, any other type in (0, 550) gets DownCol solid. Between Rdown+220 (60)
    /// and 280, the first building in (-100, 550) gets DownCol solid. Below 60 nothing changes.
    /// </summary>
    private void OnCheckRoad()
    {
        if (transform.localPosition.y > mBuildingPos)
        {
            foreach (Building build in BuildingManager.getInstance().BuildingQueue)
            {
                if (build.GameObject.activeSelf)
                {
                    if (build.Type == EnemyConstant.Building_Atwo)
                    {
                        float buildX = Camera.main.transform.localPosition.x - build.getGameObjectLocalPosition().x;
                        if (buildX < 440 && buildX > 0)
                        {
                            build.UpCollider.isTrigger = false;
                            build.DownCol.isTrigger = false;
                            break;
                        }
                    }
                    else
                    {
                        float buildX = Camera.main.transform.localPosition.x - build.getGameObjectLocalPosition().x;
                        if (buildX < 550 && buildX > 0)
                        {
                            build.DownCol.isTrigger = false;
                            break;
                        }
                    }
                }
            }
        }
        else if (transform.localPosition.y > (Rdown + 220))
        {
            foreach (Building build in BuildingManager.getInstance().BuildingQueue)
            {
                if (build.GameObject.activeSelf)
                {
                    float buildX = Camera.main.transform.localPosition.x - build.getGameObjectLocalPosition().x;
                    if (buildX < 550 && buildX > -100)
                    {
                        build.DownCol.isTrigger = false;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaving any collider while moving down faster than 0.01 switches to the falling state; this
    /// is skipped during a scene switch.
    /// </summary>
    void OnCollisionExit()
    {
        if (SkyManager.getInstance().SceneSwitchState)
        {
            return;
        }
        if (mRigidbody.velocity.y < -0.01f)
        {
            PlayerStatic = DropStatic;
        }
    }

    /// <summary>
    /// Handles overlaps with item triggers, keyed by the collider parent's name. In the sky scene
    /// SkyManager's pause flag applies; elsewhere GameServer's does.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (SkyManager.getInstance().SceneSwitchState)
        {
            return;
        }
        if (((GameServer.InSkyScene) && SkyManager.getInstance().IsPause) || ((!GameServer.InSkyScene) && GameServer.IsGamePause))
        {
            return;
        }
        string itemKey = collider.transform.parent.gameObject.name;
        // Only names with an underscore are handled, and the text before the first underscore is
        // the item type.
        string[] itemKeySplits = itemKey.Split('_');
        if (itemKeySplits.Length > 1)
        {
            string itemType = itemKeySplits[0];
            // A parent name starting "enemy_10" plays the "gongji" frames once at 50 fps; Update
            // calls PlayAction when the sprite reaches "gongji08", which restores the state's
            // animation.
            if (collider.transform.parent.name.StartsWith("enemy_10"))
            {
                mAnimation.Reset();
                mAnimation.enabled = true;
                mAnimation.framesPerSecond = 50;
                mSprite.spriteName = "gongji01";
                mAnimation.namePrefix = "gongji";
                mAnimation.loop = false;
            }
            if (itemType == "enemy")
            {
                // The full parent name is the key into ItemMap, and the value is cast to Enemy.
                Enemy enemy = (Enemy)ResourceCache.getInstance().ItemMap[itemKey];

                if (handleColEnemyEvent != null)
                {
                    handleColEnemyEvent(enemy);
                }
                if (Share.isGuidance)
                {
                    // In guidance, touching an Enemy_AattB or Enemy_AattC hides the player and
                    // stops the camera, and playerCome brings both back after 0.5 seconds.
                    if (enemy.Type == EnemyConstant.Enemy_AattB || enemy.Type == EnemyConstant.Enemy_AattC)
                    {
                        this.gameObject.SetActive(false);
                        CameraMove.MoveScale = 0;
                        Invoke("playerCome", 0.5f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Landing handler. GuidanceHandler runs before the switch, so it still sees mCount from before
    /// the reset. PlayAction runs on every collision while not paused.
    /// </summary>
    void OnCollisionEnter(Collision coll)
    {
        if (((GameServer.InSkyScene) && SkyManager.getInstance().IsPause) || ((!GameServer.InSkyScene) && GameServer.IsGamePause))
        {
            return;
        }
        GuidanceHandler(coll.gameObject.name);
        switch (coll.gameObject.name)
        {
            case "road":
                {
                    this.mCheck = 0;
                    PlayerStatic = WalkStatic;
                    mCount = 0;
                }
                break;
            case "downCol":
                {
                    this.mCheck = 1;
                    PlayerStatic = WalkStatic;
                    mCount = 0;
                }
                break;
            case "upCol":
                {
                    this.mCheck = 2;
                    PlayerStatic = WalkStatic;
                    mCount = 0;
                }
                break;
        }
        PlayAction();
        // PlayerStatic can only still be JumpDownStatic here when the object is none of the three
        // named surfaces; that object is made a trigger so the drop continues through it.
        if (PlayerStatic == JumpDownStatic)
        {
            if (coll.gameObject.name != "road")
            {
                coll.gameObject.collider.isTrigger = true;
            }
        }
    }

    /// <summary>
    /// Advances the tutorial on a landing while check is set. Stage 0 moves on after a landing that
    /// followed one press, and stage 1 after one that followed two presses. Stages 2 and 6 are
    /// advanced in Update instead.
    /// </summary>
    private void GuidanceHandler(string colliderName)
    {
        if (check && Share.isGuidance)
        {
            switch (Job)
            {
                case 0:
                    if (mCount == 1)
                    {
                        Job = 1;
                        mGuidance.spriteName = "jc2";
                    }
                    break;
                case 1:
                    if (mCount == 2)
                    {
                        Job = 2;
                        mGuidance.spriteName = "jc3";
                        // Spawns three guide enemies 1000, 1200 and 1400 units ahead of the camera
                        // and an Aone building 3100 ahead whose lower floor starts as a trigger.
                        EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AnorA, (int)(Camera.main.transform.localPosition.x) + 1000, Rdown);
                        EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AnorB, (int)(Camera.main.transform.localPosition.x) + 1200, Rdown);
                        EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AnorC, (int)(Camera.main.transform.localPosition.x) + 1400, Rdown);
                        mGuidanceBuild = BuildingManager.getInstance().AddBuildToGuideScene(EnemyConstant.Building_Aone, (int)(Camera.main.transform.localPosition.x) + 3100);
                        mGuidanceBuild.DownCol.collider.isTrigger = true;
                    }
                    // Cleared even when mCount was not 2, so the next jump has to set check again.
                    check = false;
                    break;
                // Stage 3 is entered after an up-swipe; landing on anything other than "road"
                // moves to stage 4, and in either case the camera and run animation stop until the
                // next swipe.
                case 3:
                    if (colliderName != "road")
                    {
                        Job = 4;
                        mGuidance.spriteName = "jc5";
                    }
                    CameraMove.MoveScale = 0;
                    PlayerCache.getInstance().Player.mSpriteAnimationController.PauseAnimation();
                    check = false;
                    break;
                // Reached on the landing after the stage-4 down-swipe: resumes movement and spawns
                // two attacking enemies, keeping the farther one for the stage-5 distance check in
                // Update.
                case 4:
                    Job = 5;
                    CameraMove.MoveScale = 1;
                    PlayerCache.getInstance().Player.mSpriteAnimationController.ResumeAnimation();
                    mGuidanceBuild = null;
                    EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AattC, (int)(Camera.main.transform.localPosition.x) + 1200, Rdown);
                    mGuidanceEnemy = EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AattB, (int)(Camera.main.transform.localPosition.x) + 1700, Rdown);
                    mGuidance.spriteName = "jc6";
                    check = false;
                    break;
                // Clears all guide objects and spawns a new building and four enemies, one of them
                // at y 200, then hides the hint sprite until stage 6 shows it again.
                case 5:
                    Job = 6;
                    EnemyManager.getInstance().ClearGuideEnemies();
                    BuildingManager.getInstance().ClearGuideBuildings();
                    BuildingManager.getInstance().AddBuildToGuideScene(EnemyConstant.Building_Aone, (int)(Camera.main.transform.localPosition.x) + 1200);
                    mGuidanceEnemy = EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AnorA, (int)(Camera.main.transform.localPosition.x) + 800, Rdown);
                    EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AnorB, (int)(Camera.main.transform.localPosition.x) + 1200, 200);
                    EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AnorC, (int)(Camera.main.transform.localPosition.x) + 1100, Rdown);
                    EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AattC, (int)(Camera.main.transform.localPosition.x) + 1000, Rdown);
                    mGuidance.gameObject.SetActive(false);
                    check = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Invoked 0.5 seconds after a guidance hit. It puts the player back 80 units higher, restarts
    /// the camera and replaces the guide enemies with two attackers 1000 and 1500 units ahead.
    /// </summary>
    private void playerCome()
    {
        this.transform.localPosition += new Vector3(0, 80, 0);
        this.gameObject.SetActive(true);
        CameraMove.MoveScale = 1;
        EnemyManager.getInstance().ClearGuideEnemies();
        EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AattC, (int)(Camera.main.transform.localPosition.x) + 1000, Rdown);
        mGuidanceEnemy = EnemyManager.getInstance().AddEnemyToGuideScene(EnemyConstant.Enemy_AattB, (int)(Camera.main.transform.localPosition.x) + 1500, Rdown);
    }

    /// <summary>
    /// Public entry point; the final guidance step runs 0.5 seconds after this call.
    /// </summary>
    public void CheckLastGuidanceJob()
    {
        Invoke("FinishLastGuidanceJob", 0.5f);
    }

    /// <summary>
    /// Sets stage 7, which neither GuidanceHandler nor Update handles, resumes movement, moves
    /// BackSkip and hides the transparent overlay, then ends guidance 2 seconds later.
    /// </summary>
    private void FinishLastGuidanceJob()
    {
        CameraMove.MoveScale = 1;
        Job = 7;
        check = false;
        PlayerCache.getInstance().Player.mSpriteAnimationController.ResumeAnimation();
        mGuidance.spriteName = "jc7";

        ResourceCache.getInstance().BackSkip.transform.localPosition = new Vector3(0, 0, -16);
        ResourceCache.getInstance().mTransparentScene.SetActive(false);
        ResourceCache.getInstance().mTransparentScene.transform.localPosition = new Vector3(0, 0, -52);
        Invoke("UnGuidance", 2);
    }

    private void UnGuidance()
    {
        // Stores 0 under "GuidanceOFF" in PlayerPrefs before clearing guide buildings and leaving
        // the guide scene.
        PlayerPrefs.SetInt("GuidanceOFF", 0);
        BuildingManager.getInstance().ClearGuideBuildings();
        mGuidance.transform.parent.gameObject.SetActive(false);
        GameServer.StopGuideScene();
    }

    /// <summary>
    /// Restarts the shared effect animation and places it at the player's local position plus the
    /// camera's, shifted 100 left and 65 down; Update hides it when its sprite reaches
    /// "E_yanchen_00004".
    /// </summary>
    private void ShowYanChen()
    {
        yanChenAnimation.Reset();
        yanChenAnimation.enabled = true;
        ResourceCache.getInstance().YanChenObject.SetActive(true);
        ResourceCache.getInstance().YanChenObject.transform.localPosition = new Vector3(
               this.transform.localPosition.x + Camera.main.transform.localPosition.x - 100,
                this.transform.localPosition.y + Camera.main.transform.localPosition.y - 65,
                this.transform.localPosition.z
            );

    }

    /// <summary>
    /// Like ShowYanChen but with no offset; Update hides the object when its sprite reaches
    /// "E_shunyi_00005".
    /// </summary>
    private void ShowShunYi()
    {
        shunYiAnimation.Reset();
        shunYiAnimation.enabled = true;
        ResourceCache.getInstance().ShunYiObject.SetActive(true);
        ResourceCache.getInstance().ShunYiObject.transform.localPosition = new Vector3(
                this.transform.localPosition.x + Camera.main.transform.localPosition.x,
                this.transform.localPosition.y + Camera.main.transform.localPosition.y,
                this.transform.localPosition.z);
    }

    public void PlayAction()
    {
        // Reset followed by enabling restarts the animation from its first frame for the new
        // state.
        mAnimation.Reset();
        mAnimation.enabled = true;
        switch (PlayerStatic)
        {
            // WalkStatic is the only state whose animation loops.
            case WalkStatic:
                mAnimation.framesPerSecond = 18;
                mSprite.spriteName = "paodong01";
                mAnimation.namePrefix = "paodong";
                mAnimation.loop = true;
                break;
            case JumpStatic:
                mAnimation.framesPerSecond = 18;
                mSprite.spriteName = "tiaoyue01";
                mAnimation.namePrefix = "tiaoyue";
                mAnimation.loop = false;
                SoundsManager.getInstance().PlayRoleJumpSound();
                break;
            case JumpUpStatic:
                mAnimation.framesPerSecond = 18;
                mAnimation.namePrefix = "shang";
                mSprite.spriteName = "shang";
                mAnimation.loop = false;
                SoundsManager.getInstance().PlayRoleThroughSound();
                break;
            case JumpDownStatic:
                mAnimation.framesPerSecond = 18;
                mAnimation.namePrefix = "xia";
                mSprite.spriteName = "xia";
                mAnimation.loop = false;
                SoundsManager.getInstance().PlayRoleThroughSound();
                break;
            case DropStatic:
                mAnimation.framesPerSecond = 10;
                mSprite.spriteName = "diaoluo01";
                mAnimation.namePrefix = "diaoluo";
                mAnimation.loop = false;
                break;
        }
        // Also runs on every collision through OnCollisionEnter, so each landing on a surface
        // plays the landing sound.
        if (PlayerStatic == WalkStatic)
        {
            SoundsManager.getInstance().PlayLandOnSound();
        }
    }

    /// <summary>
    /// Sets camera y from the player's height above Rdown. Below Rdown the camera returns to 0.
    /// Once the result would exceed 240 (player y above 490) the camera keeps its last height.
    /// </summary>
    private void CameraFollow()
    {
        if (transform.localPosition.y > Rdown)
        {
            if (((transform.localPosition.y - Rdown) * moveScale) <= 240f)
                Camera.main.transform.localPosition = new Vector3(
                    Camera.main.transform.localPosition.x,
                    (transform.localPosition.y - Rdown) * moveScale,
                    Camera.main.transform.localPosition.z);
        }
        else
        {
            Camera.main.transform.localPosition = new Vector3(
                Camera.main.transform.localPosition.x,
                0,
                Camera.main.transform.localPosition.z);
        }
    }

    /// <summary>
    /// In the sky scene the player's collider is solid only while a road lies 120 to 400 units
    /// behind the camera and the player is more than 40 above that road. Otherwise it stays a
    /// trigger, so the player falls through. Outside the sky scene it is always solid.
    /// </summary>
    private void OnCheckSkyRoad()
    {
        if (GameServer.InSkyScene)
        {
            foreach (Road road in SkyManager.getInstance().RoadQueue)
            {
                // The road's x is its local x plus the x of the parent sky road object.
                float roadPosX = Camera.main.transform.localPosition.x - (road.GameObject.transform.localPosition.x + ResourceCache.getInstance().SkyRoadGameObject.transform.localPosition.x);
                if (roadPosX <= 400 && roadPosX >= 120)
                {
                    if ((this.transform.localPosition.y + Camera.main.transform.localPosition.y) > road.GameObject.transform.localPosition.y + 40)
                    {
                        this.gameObject.collider.isTrigger = false;
                        break;
                    }
                }
                // Runs after each road that does not match; a match breaks out first, so the
                // collider stays solid.
                this.gameObject.collider.isTrigger = true;
            }
        }
        else
        {
            this.gameObject.collider.isTrigger = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (((GameServer.InSkyScene) && SkyManager.getInstance().IsPause) || ((!GameServer.InSkyScene) && GameServer.IsGamePause))
        {
            return;
        }
        CameraFollow();

        if (GameServer.InSkyScene)
        {
            if (playerParticle == null)
            {
                playerParticle = PlayerCache.getInstance().Player.GameObject.transform.FindChild("huoqiu/Particle System").GetComponent<ParticleSystem>();
            }
            // In the sky scene every live particle of the "huoqiu" system is given velocity (-1.5,
            // 0.5, 0) each frame.
            ParticleSystem.Particle[] particleList = new ParticleSystem.Particle[playerParticle.particleCount];
            int count = playerParticle.GetParticles(particleList);
            for (int i = 0; i < count; i++)
            {
                particleList[i].velocity = new Vector3(-1.5f, 0.5f, 0);
            }
            playerParticle.SetParticles(particleList, count);
        }

        OnCheckSkyRoad();

        // Stage 2 ends when the camera is 50 past the guide building: movement pauses, hint "jc4"
        // shows, and stage 3 waits for an up-swipe.
        if (Job == 2)
        {
            if (Camera.main.transform.localPosition.x >= mGuidanceBuild.getGameObjectLocalPosition().x + 50)
            {
                CameraMove.MoveScale = 0;
                PlayerCache.getInstance().Player.mSpriteAnimationController.PauseAnimation();
                Job = 3;
                mGuidance.spriteName = "jc4";
            }
        }
        // Stage 5 sets check once the camera is 300 past the guide enemy, so the next landing runs
        // GuidanceHandler's stage-5 branch.
        if (Job == 5)
        {
            if (Camera.main.transform.localPosition.x > mGuidanceEnemy.getLocalPosition().x + 300)
            {
                check = true;
            }
        }
        // Stage 6 fires once, when the camera reaches 50 before the guide enemy. It pauses the
        // run, shows the skill button with power fixed at 20 and no power gain, and sets check so
        // it does not repeat.
        if (Job == 6)
        {
            if (Camera.main.transform.localPosition.x > mGuidanceEnemy.getLocalPosition().x-50 && !check)
            {
                CameraMove.MoveScale = 0;
                PlayerCache.getInstance().Player.mSpriteAnimationController.PauseAnimation();
                ResourceCache.getInstance().BackSkip.SetActive(true);
                ResourceCache.getInstance().BackSkip.transform.localPosition = new Vector3(0, 0, -10);
                UIDisplay.Instance.GuidanceShowSkillButton();
                SkillPower.Instance().CanAddPower = false;
                PlayerCache.getInstance().Player.SkillPowerValue = 20;
                SkillButtonManager.Instance().SetPowerValueDisplay(PlayerCache.getInstance().Player.SkillPowerValue);
                mGuidance.gameObject.SetActive(true);
                ResourceCache.getInstance().mTransparentScene.SetActive(true);
                ResourceCache.getInstance().mTransparentScene.transform.localPosition = new Vector3(0, 0, -50);
                mGuidance.spriteName = "jc8";
                check = true;
            }
        }
        // A change into WalkStatic means a landing, so the landing effect is shown before the new
        // animation starts.
        if (PlayerStatic != preStatic)
        {
            if (PlayerStatic == WalkStatic)
            {
                ShowYanChen();
            }
            PlayAction();
            preStatic = PlayerStatic;
        }
        TestPlayerMove();


        if (ResourceCache.getInstance().YanChenObject.activeSelf && yanChenSprite.spriteName == "E_yanchen_00004")
        {
            ResourceCache.getInstance().YanChenObject.SetActive(false);
        }
        if (ResourceCache.getInstance().ShunYiObject.activeSelf && shunYiSprite.spriteName == "E_shunyi_00005")
        {
            ResourceCache.getInstance().ShunYiObject.SetActive(false);
        }
        if (mSprite.spriteName == "gongji08")
        {
            PlayAction();
        }

        // A plain jump or climb whose vertical velocity turns negative becomes a fall.
        if (PlayerStatic == JumpStatic || PlayerStatic == JumpUpStatic)
        {
            if (mRigidbody.velocity.y < -0.01f)
            {
                PlayerStatic = DropStatic;
            }

        }
        if (PlayerStatic == DropStatic && !Share.isGuidance)
        {
            OnCheckRoad();
        }

        OnJump();
        CameraFollow();
    }

    /// <summary>
    /// Reads input. A press that is not on ButtonLayer and is within jumpCount starts a pending
    /// jump. While it is pending and neither the resurgence panel nor the stop scene is showing,
    /// the jump velocity is applied every frame. After 0.1 seconds the move is classed as a swipe
    /// up or down and the press is cleared.
    /// </summary>
    private void OnJump()
    {
        RaycastHit hit;
        Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
        // With jumpCount 2, a third press before landing is ignored.
        if (Input.GetMouseButtonDown(0) && mTapReleased)
        {
            if (mCount < jumpCount)
            {
                if (!Physics.Raycast(r, out hit, 5000, mask))
                {
                    InPosition = Input.mousePosition;
                    checkTime = Time.time;
                    mTapReleased = false;
                    mCount++;
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            mTapReleased = true;
        }
        if (InPosition != new Vector3(-1000, -1000, -1000) && !UIDisplay.Instance.mResurgence.transform.parent.gameObject.activeSelf && !UIDisplay.Instance.mStopScene.activeSelf)
        {
            PlayerStatic = JumpStatic;
            ShowYanChen();
            mRigidbody.velocity = new Vector3(0, JumpHeight, 0);
            // Early tutorial stages arm check on any jump so the next landing advances the
            // guidance.
            if (Job < 2)
            {
                check = true;
            }
            if (Time.time > checkTime + 0.1f)
            {
                // Example: press at (100, 100) and pointer at (103, 140) after 0.1 seconds gives a
                // distance of about 40.1 and a rise of 40, which counts as an up-swipe.
                float swipeDistance = Mathf.Sqrt((Mathf.Pow(Input.mousePosition.x - InPosition.x, 2) + Mathf.Pow(Input.mousePosition.y - InPosition.y, 2)));
                {
                    if (swipeDistance > 10)
                    {
                        if (Input.mousePosition.y - InPosition.y > 10)
                        {
                            // In stage 3 the paused tutorial expects this up-swipe, and it resumes
                            // movement without checking for a nearby building.
                            if (Job == 3 && CameraMove.MoveScale == 0)
                            {
                                CameraMove.MoveScale = 1;
                                PlayerCache.getInstance().Player.mSpriteAnimationController.ResumeAnimation();
                                check = true;
                                PlayerStatic = JumpUpStatic;
                                mCheck++;
                            }
                            else if (OnCheckJumpUp() && !GameServer.InSkyScene)
                            {
                                PlayerStatic = JumpUpStatic;
                                mCheck++;
                                // Reaching level 2 also shows the second effect.
                                if (mCheck == 2)
                                {
                                    ShowShunYi();
                                }
                            }
                        }
                        else if (Input.mousePosition.y - InPosition.y < -10)
                        {
                            // Dropping a floor is only possible above Rdown+110, that is y -50.
                            if (transform.localPosition.y > (Rdown + 110))
                            {
                                if (Job == 4 && CameraMove.MoveScale == 0)
                                {
                                    CameraMove.MoveScale = 1;
                                    PlayerCache.getInstance().Player.mSpriteAnimationController.ResumeAnimation();
                                    check = true;
                                    PlayerStatic = JumpDownStatic;
                                    if (mGuidanceBuild != null)
                                    {
                                        mGuidanceBuild.DownCol.collider.isTrigger = true;
                                        mRigidbody.velocity = new Vector3(0, -5, 0);
                                    }
                                }
                                else if (OnCheckJumpDown())
                                {
                                    PlayerStatic = JumpDownStatic;
                                    ShowShunYi();
                                }
                            }
                        }
                    }
                    InPosition = new Vector3(-1000, -1000, -1000);
                }
            }
        }
        else
        {
            // If a panel is showing, the pending press is discarded rather than kept for later.
            InPosition = new Vector3(-1000, -1000, -1000);
        }
    }

    /// <summary>
    /// Moves the climb of JumpUpStatic without physics: velocity is zeroed and the body is
    /// translated up each frame until the level's cap. The cap is Rdown+240 (80) for level 1 and
    /// 280 for level 2. It then switches to falling so gravity lands the player on the floor.
    /// </summary>
    private void TestPlayerMove()
    {
        if (PlayerStatic == JumpUpStatic)
        {
            mRigidbody.velocity = new Vector3(0, 0, 0);
            if (mCheck == 1)
            {
                if (transform.localPosition.y <= (Rdown + 240))
                {
                    transform.Translate(Vector3.up * testMoveScale * Time.deltaTime);
                }
                else
                {
                    PlayerStatic = DropStatic;
                    if (Share.isGuidance && mGuidanceBuild != null)
                    {
                        // In guidance the guide building's lower floor is made solid at the top of
                        // the level-1 climb so the player lands on it.
                        mGuidanceBuild.DownCol.collider.isTrigger = false;
                    }
                }
            }
            if (mCheck == 2)
            {
                if (transform.localPosition.y <= mBuildingPos)
                {
                    transform.Translate(Vector3.up * testMoveScale * Time.deltaTime);
                }
                else
                {
                    PlayerStatic = DropStatic;
                }
            }
        }
    }
    /// <summary>
    /// Public: forces the falling state and plays its animation at once; Update still sees the
    /// change against preStatic and restarts the same animation on its next run.
    /// </summary>
    public void ChangeToDropStatic()
    {
        PlayerStatic = DropStatic;
        PlayAction();
    }
}
