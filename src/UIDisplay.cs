/*
 * Drives the in-run heads-up display: it finds and caches its child widgets once in Awake, routes
 * every button to a single Click handler, and resets the layout for each run through Init_, using
 * a reduced guidance layout when Share.isGuidance is set. During play, ShowScore starts a
 * RunDistance ticker every 0.1 s that turns camera travel and kills into the score. Other code
 * calls OnEveryKillNumber for each kill to update the counters, the power bar and honour grants.
 * On game over, GameOverScene saves the round through OnGameDataHandler and counts the reward up
 * with ShowReward, while Update animates the honour banner and times invincibility and the
 * full-screen attack. Most shared run state lives in the static Share and GameServer fields.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.thread;

public class UIDisplay : MonoBehaviour
{
    /// <summary>
    /// Points at the most recently awoken instance; Awake overwrites it, so with two instances the
    /// later one wins.
    /// </summary>
    public static UIDisplay Instance = null;

    void Awake()
    {
        Instance = this;
        Init();
    }

    void Start()
    {

    }
    /// <summary>
    ///////////////////////////UISprite/////////////////////////////////////////////
    /// </summary>

    private UISprite mSprintSprite;
    private UISprite mFullEnergySprite;
    private UISprite mDoubleRewardSprite;

    /// <summary>
    /// Power bar fill from 0 to 1, raised by 0.01 per qualifying kill, so 100 such kills take an
    /// empty bar to full.
    /// </summary>
    private UISprite mPowerValue;

    /// <summary>
    /// Caption sprites on the three prop buttons, switched by Init_2 between three sprite names
    /// depending on owned count and money.
    /// </summary>
    private UISprite mSprintShow;
    private UISprite mFullEnergyShow;
    private UISprite mDoubleRewardShow;

    /// <summary>
    /// Frame sprites of the prop counters, assigned only in the unaffordable branch of Init_2.
    /// </summary>
    private UISprite mSprintKuang;
    private UISprite mFullEnergyKuang;
    private UISprite mDoubleRewardKuang;

    ////////////////////////////////UILabel///////////////////////////////////////////////////

    [HideInInspector]
    public UILabel mHonourLabel;
    /// <summary>
    /// Kill count on the game-over panel; nKillNumber below is the live label, whose text doubles
    /// as the round's kill counter.
    /// </summary>
    private UILabel mKillNumber;
    private UILabel nKillNumber;
    private UILabel mReward;
    private UILabel mScore;
    [HideInInspector]
    public UILabel nScore;
    private UILabel mBestKillNumber;
    private UILabel mBestScore;
    /////////////////////////////////GameObject///////////////////////////////////////

    private GameObject mSprint;
    private GameObject mFullEnergy;
    private GameObject mDoubleReward;

    [HideInInspector]
    public GameObject mComplete;

    private GameObject mTransparentScene;
    private GameObject mPlayAgain;
    private GameObject mCancelButton;
    private GameObject mExit;
    private GameObject mPauseButton;
    private GameObject mBackButton;
    private GameObject mResumeButton;
    [HideInInspector]
    public GameObject mUI_Button;
    private GameObject mHuo;
    [HideInInspector]
    public GameObject mPower;
    [HideInInspector]
    public GameObject mSkillNode;
    private GameObject mHonourTitle;

    [HideInInspector]
    public GameObject mGameOverScene;
    [HideInInspector]
    public GameObject mResurgence;
    [HideInInspector]
    public GameObject mStopScene;
    [HideInInspector]
    public GameObject mResurgenceScene;


    /// <summary>
    /// Distance in 48-unit camera steps; RunDistance keeps it offset by five steps so the start
    /// area scores nothing.
    /// </summary>
    private int mDistance;
    /// <summary>
    /// Digit sprites per prop counter: index 0 is the ones digit, 1 the tens, 2 the hundreds.
    /// </summary>
    private UISprite[] SprintCount = new UISprite[3];
    private UISprite[] FullEnergyCount = new UISprite[3];
    private UISprite[] DoubleRewardCount = new UISprite[3];
    /// <summary>
    /// Owned prop counts, loaded from role data in Init_2, lowered by one on each use in Click and
    /// written back in OnGameDataHandler.
    /// </summary>
    private int mSprintCount;
    private int mFullEnergyCount;
    private int mDoubleRewardCount;

    /// <summary>
    /// Layer kill counts loaded from role data at each run start, so they accumulate across runs
    /// rather than per round.
    /// </summary>
    private int killLayer2;
    private int killLayer3;
    /// <summary>
    /// Lifetime kill total, loaded from KillEnemyAll at run start and saved back at game end.
    /// </summary>
    private int killnum;

    /// <summary>
    /// Speed of the honour banner slide in units per second; over the 0.6 s slide windows it moves
    /// 0.9 units each way.
    /// </summary>
    float moveScale = 1.5f;

    /// <summary>
    /// Per-kill update: outside guidance it bumps both the live label and the lifetime count, fills
    /// the power bar for three enemy types and counts layer kills, then checks every honour
    /// threshold.
    /// </summary>
    public void OnEveryKillNumber(Enemy enemy)
    {
        int currentLayer = enemy.Layer;
        // During guidance no counter changes, though the threshold checks below still run on the
        // unchanged values.
        if (!Share.isGuidance)
        {
            // The label text is the round counter: "4" is parsed, incremented and written back as
            // "5".
            nKillNumber.text = (int.Parse(nKillNumber.text) + 1).ToString();
            killnum++;
            if (!GameServer.InSkyScene)
            {
                // Only these three enemy types feed the power bar, and only outside the sky scene.
                if (enemy.Type == EnemyConstant.Enemy_AnorA || enemy.Type == EnemyConstant.Enemy_AnorB || enemy.Type == EnemyConstant.Enemy_AnorC)
                {
                    mPowerValue.fillAmount += 0.01f;
                    // After 50 qualifying kills the fill reaches 0.5 and the flame object mHuo
                    // appears.
                    if (mPowerValue.fillAmount >= 0.5f)
                    {
                        mHuo.SetActive(true);
                    }
                    // A full bar asks Global to check a switch to the sky scene, then empties the
                    // bar and hides mHuo; while a scene switch is already underway the bar stays
                    // full.
                    if (mPowerValue.fillAmount == 1 && !SkyManager.getInstance().SceneSwitchState)
                    {
                        ResourceCache.getInstance().GlobalObject.GetComponent<Global>().ChangeToSkyCheck();
                        mPowerValue.fillAmount = 0;
                        mHuo.SetActive(false);
                    }
                }
            }

            if (currentLayer == 2)
            {
                killLayer2++;
            }
            else if (currentLayer == 3)
            {
                killLayer3++;
            }
        }
        #region add
        // Each honour is granted only when the count equals its threshold exactly and
        // OnCheckHonour returns "0"; counts rise by one per kill, so the threshold is reached on a
        // single kill.
        if (killLayer2 == 50 && GameServer.OnCheckHonour("Honour9") == "0")
        {
            GameServer.HonourInner("Honour9");
        }
        if (killLayer2 == 100 && GameServer.OnCheckHonour("Honour14") == "0")
        {
            GameServer.HonourInner("Honour14");
        }
        if (killLayer3 == 50 && GameServer.OnCheckHonour("Honour12") == "0")
        {
            GameServer.HonourInner("Honour12");
        }
        if (killLayer3 == 100 && GameServer.OnCheckHonour("Honour17") == "0")
        {
            GameServer.HonourInner("Honour17");
        }

        // Round thresholds compare the label text, so they match only the exact strings, such as
        // "50" on the round's fiftieth kill.
        switch (nKillNumber.text)
        {
            case "50": if (GameServer.OnCheckHonour("Honour4") == "0") { GameServer.HonourInner("Honour4"); } break;
            case "100": if (GameServer.OnCheckHonour("Honour15") == "0") { GameServer.HonourInner("Honour15"); } break;
            case "200": if (GameServer.OnCheckHonour("Honour21") == "0") { GameServer.HonourInner("Honour21"); } break;
            case "500": if (GameServer.OnCheckHonour("Honour27") == "0") { GameServer.HonourInner("Honour27"); } break;
            default: break;
        }
        // killnum carries over from earlier runs, so these thresholds can be crossed in any later
        // run.
        switch (killnum)
        {
            case 100: if (GameServer.OnCheckHonour("Honour8") == "0") { GameServer.HonourInner("Honour8"); } break;
            case 500: if (GameServer.OnCheckHonour("Honour18") == "0") { GameServer.HonourInner("Honour18"); } break;
            case 5000: if (GameServer.OnCheckHonour("Honour22") == "0") { GameServer.HonourInner("Honour22"); } break;
            case 10000: if (GameServer.OnCheckHonour("Honour26") == "0") { GameServer.HonourInner("Honour26"); } break;
            case 50000: if (GameServer.OnCheckHonour("Honour28") == "0") { GameServer.HonourInner("Honour28"); } break;
            case 99999: if (GameServer.OnCheckHonour("Honour29") == "0") { GameServer.HonourInner("Honour29"); } break;
            default: break;
        }
        #endregion
    }

    /// <summary>
    /// Copies the round's kills and score into Share, derives the reward, adds it to money and
    /// writes the role statistics, prop counts and honours to storage.
    /// </summary>
    private void OnGameDataHandler()
    {
        // Whole 48-unit camera steps, without the five-step offset RunDistance subtracts.
        mDistance = (int)(Camera.main.transform.localPosition.x / 48f);
        Share.mKillNumber = int.Parse(nKillNumber.text);
        Share.mScore = int.Parse(nScore.text);

        // Ability1 adds a twentieth per point: score 1000 with Ability1 "10" gives 1000 × 1.5 =
        // 1500, which is then divided by RewardProportion and truncated to int.
        Share.mReward = (int)((Share.mScore * (1 + float.Parse(ReadWriteData.RoleInfo["Ability1"]) / 20)) / Constant.RewardProportion);
        // The doubling applies after truncation, so the reward is always even when double reward
        // was used.
        if (Share.flag_dr)
        {
            Share.mReward *= 2;
        }
        Share.mMoney += Share.mReward;
        ReadWriteData.RoleInfo["Money"] = Share.mMoney.ToString();
        // Called after Money is updated but before the kill and prop fields are set in RoleInfo.
        GameServer.UpdateRank();
        ReadWriteData.RoleInfo["KillEnemyAll"] = killnum.ToString();
        ReadWriteData.RoleInfo["KillEnemyLayer2"] = killLayer2.ToString();
        ReadWriteData.RoleInfo["KillEnemyLayer3"] = killLayer3.ToString();
        ReadWriteData.RoleInfo["Prop0"] = mSprintCount.ToString();
        ReadWriteData.RoleInfo["Prop1"] = mFullEnergyCount.ToString();
        ReadWriteData.RoleInfo["Prop2"] = mDoubleRewardCount.ToString();

        // Each key is written separately, including keys this method does not set, which persists
        // whatever values other code has placed in RoleInfo.
        ReadWriteData.WriteFile("Money");
        ReadWriteData.WriteFile("KillEnemyAll");
        ReadWriteData.WriteFile("KillEnemyLayer2");
        ReadWriteData.WriteFile("KillEnemyLayer3");
        ReadWriteData.WriteFile("Prop0");
        ReadWriteData.WriteFile("Prop1");
        ReadWriteData.WriteFile("Prop2");
        ReadWriteData.WriteFile("BeKillByEnemy_AattA");
        ReadWriteData.WriteFile("BeKillByEnemy_AattB");
        ReadWriteData.WriteFile("BeKillByEnemy_AattC");
        ReadWriteData.WriteFile("BeKillByAll");
        ReadWriteData.WriteFile("UseSkill0");
        ReadWriteData.WriteFile("UseSkill1");
        ReadWriteData.WriteFile("UseSkill2");
        // Honour0 through Honour29, thirty keys.
        for (int i = 0; i < 30; i++)
        {
            ReadWriteData.WriteFile("Honour" + i);
        }
    }

    /// <summary>
    /// Ticker run every 0.1 s from ShowScore: updates mDistance, recomputes the live score, hides
    /// the props past 40 steps and ends an active sprint at 400 steps.
    /// </summary>
    private void RunDistance()
    {
        if (Camera.main.transform.localPosition.x >= 240)
        {
            // One distance unit is 48 world units of camera travel, counted from five units in so
            // the start area scores nothing; a camera x below those 240 leaves the last value.
            mDistance = (int)(Camera.main.transform.localPosition.x / 48f) - 5;
        }
        // Score is distance and kills, each weighted by two constants; for example 10 steps and 3
        // kills give 10 × DistanceProportion × DistanceScale + 3 × KillProportion × KillScale.
        nScore.text = (mDistance * Constant.DistanceProportion * Constant.DistanceScale + int.Parse(nKillNumber.text) * Constant.KillProportion * Constant.KillScale).ToString();
        // Past 40 steps the prop buttons can no longer be used; PropDisappear does nothing once
        // they are hidden.
        if (mDistance >= 40)
        {
            PropDisappear();
        }
        // Clearing flag_s makes this run once per sprint; if full energy was also used, the skill
        // icon is set back to the JTC skill.
        if (mDistance >= 400 && Share.flag_s)
        {
            SkillManager.Instance().EndSkillJTC();
            if (Share.flag_fe)
            {
                SkillButtonManager.Instance().SetSkillIconType(Constant.Skill_JTC_ID);
            }
            Share.flag_s = false;
        }
    }

    /// <summary>
    /// The ticker fires immediately and then every 0.1 s until GameOverScene or OnDestroy cancels
    /// it.
    /// </summary>
    public void ShowScore()
    {
        InvokeRepeating("RunDistance", 0.0f, 0.1f);
    }

    /// <summary>
    /// Hides all three prop buttons once any of them is still visible, and shows the pause button
    /// in their place.
    /// </summary>
    private void PropDisappear()
    {
        if (mSprint.activeInHierarchy || mFullEnergy.activeInHierarchy || mDoubleReward.activeInHierarchy)
        {
            mSprint.SetActive(false);
            mFullEnergy.SetActive(false);
            mDoubleReward.SetActive(false);
            mPauseButton.SetActive(true);
        }
    }

    /// <summary>
    /// Resolves every widget by its path under this transform, resets the layout through Init_ and
    /// then hooks the buttons; the paths must match the prefab hierarchy or FindChild returns null
    /// and the GetComponent call throws.
    /// </summary>
    private void Init()
    {
        nScore = transform.FindChild("Score/Label").GetComponent<UILabel>();
        nKillNumber = transform.FindChild("KillNumber/Label").GetComponent<UILabel>();
        // The transparent overlay comes from ResourceCache, not from this hierarchy, yet it is
        // hooked to Click like the others.
        mTransparentScene = ResourceCache.getInstance().mTransparentScene;

        mSprint = transform.FindChild("Prop/Sprint").gameObject;
        mFullEnergy = transform.FindChild("Prop/FullEnergy").gameObject;
        mDoubleReward = transform.FindChild("Prop/DoubleReward").gameObject;
        mSprintSprite = mSprint.transform.FindChild("Sprite").GetComponent<UISprite>();
        mFullEnergySprite = mFullEnergy.transform.FindChild("Sprite").GetComponent<UISprite>();
        mDoubleRewardSprite = mDoubleReward.transform.FindChild("Sprite").GetComponent<UISprite>();
        mSprintShow = mSprint.transform.FindChild("Show").GetComponent<UISprite>();
        mFullEnergyShow = mFullEnergy.transform.FindChild("Show").GetComponent<UISprite>();
        mDoubleRewardShow = mDoubleReward.transform.FindChild("Show").GetComponent<UISprite>();

        mResurgenceScene = transform.FindChild("Prop/Resurgence").gameObject;
        mResurgence = mResurgenceScene.transform.FindChild("R_btn").gameObject;
        mCancelButton = mResurgenceScene.transform.FindChild("CancleButton").gameObject;
        mStopScene = transform.FindChild("UI_Button/StopScene").gameObject;
        mHonourTitle = transform.FindChild("HonourTitle").gameObject;
        mHonourLabel = mHonourTitle.transform.FindChild("Label").GetComponent<UILabel>();

        for (int i = 0; i < 3; i++)
        {
            SprintCount[i] = transform.FindChild("Prop/Sprint/Number/Sprite" + i).GetComponent<UISprite>();
            FullEnergyCount[i] = transform.FindChild("Prop/FullEnergy/Number/Sprite" + i).GetComponent<UISprite>();
            DoubleRewardCount[i] = transform.FindChild("Prop/DoubleReward/Number/Sprite" + i).GetComponent<UISprite>();
        }

        mGameOverScene = transform.FindChild("GameOverScene").gameObject;
        mPlayAgain = mGameOverScene.transform.FindChild("PlayAgain").gameObject;
        mExit = mGameOverScene.transform.FindChild("Exit").gameObject;
        mKillNumber = mGameOverScene.transform.FindChild("ThisGrade/KillNumber/Label").GetComponent<UILabel>();
        mReward = mGameOverScene.transform.FindChild("ThisGrade/Reward/Label").GetComponent<UILabel>();
        mScore = mGameOverScene.transform.FindChild("ThisGrade/Score/Label").GetComponent<UILabel>();
        mBestKillNumber = mGameOverScene.transform.FindChild("BestGrade/KillNumber").GetComponent<UILabel>();
        mBestScore = mGameOverScene.transform.FindChild("BestGrade/Score").GetComponent<UILabel>();

        mUI_Button = transform.FindChild("UI_Button").gameObject;
        mPauseButton = mUI_Button.transform.FindChild("PauseButton").gameObject;
        mResumeButton = mStopScene.transform.FindChild("ResumeButton").gameObject;
        mBackButton = mStopScene.transform.FindChild("BackButton").gameObject;

        mPower = transform.FindChild("Power").gameObject;
        mPowerValue = mPower.transform.FindChild("Value").GetComponent<UISprite>();
        mHuo = mPower.transform.FindChild("huo").gameObject;

        mSkillNode = mUI_Button.transform.FindChild("SkillNode").gameObject;

        mSprintKuang = transform.FindChild("Prop/Sprint/Number/Kuang").GetComponent<UISprite>();
        mFullEnergyKuang = transform.FindChild("Prop/FullEnergy/Number/Kuang").GetComponent<UISprite>();
        mDoubleRewardKuang = transform.FindChild("Prop/DoubleReward/Number/Kuang").GetComponent<UISprite>();

        // Init_ runs only after every field above is assigned, because it reads most of them.
        Init_();

        // All buttons share Click, which tells them apart by GameObject name, so renaming an
        // object in the scene silently disables its branch.
        UIEventListener.Get(mSprint).onClick += Click;
        UIEventListener.Get(mFullEnergy).onClick += Click;
        UIEventListener.Get(mDoubleReward).onClick += Click;

        UIEventListener.Get(mResurgence).onClick += Click;
        UIEventListener.Get(mPlayAgain).onClick += Click;
        UIEventListener.Get(mExit).onClick += Click;

        UIEventListener.Get(mPauseButton).onClick += Click;
        UIEventListener.Get(mResumeButton).onClick += Click;
        UIEventListener.Get(mBackButton).onClick += Click;

        UIEventListener.Get(mTransparentScene).onClick += Click;

        UIEventListener.Get(mCancelButton).onClick += Click;
    }
    /// <summary>
    /// Public per-run reset; the null check on mSprint makes it a no-op if called before Awake has
    /// cached the widgets.
    /// </summary>
    public void Init_()
    {
        if (mSprint == null)
        {
            return;
        }
        if (Share.isGuidance)
        {
            Init_1();
        }
        else
        {
            Init_2();
        }
        // Every overlay panel starts hidden, and double reward is cleared so it does not carry
        // into the new run.
        mGameOverScene.SetActive(false);
        mTransparentScene.SetActive(false);
        mResurgenceScene.SetActive(false);
        mStopScene.SetActive(false);
        Share.flag_dr = false;
        mSkillNode.transform.FindChild("SkillButton").gameObject.SetActive(true);//处理新手教学出现问题。
    }
    /// <summary>
    /// Guidance layout: hides the props, counters, buttons and power bar entirely.
    /// </summary>
    private void Init_1()
    {
        mSprint.SetActive(false);
        mFullEnergy.SetActive(false);
        mDoubleReward.SetActive(false);
        nKillNumber.transform.parent.gameObject.SetActive(false);
        nScore.transform.parent.gameObject.SetActive(false);
        mUI_Button.SetActive(false);
        mPower.SetActive(false);
    }
    /// <summary>
    /// These guidance helpers address UI_Button's children by index (0, 1, 2), so they depend on
    /// the sibling order in the hierarchy.
    /// </summary>
    public void GuidanceShowSkillButton()
    {
        mUI_Button.SetActive(true);
        mUI_Button.transform.GetChild(0).gameObject.SetActive(false);
        mUI_Button.transform.GetChild(1).gameObject.SetActive(true);
    }
    public void GuidanceDisappearSkillButton()
    {
        mUI_Button.SetActive(false);
        mUI_Button.transform.GetChild(0).gameObject.SetActive(true);
        mUI_Button.transform.GetChild(1).gameObject.SetActive(true);
    }
    public void GuidanceExitGame()
    {
        mUI_Button.SetActive(true);
        mUI_Button.transform.GetChild(0).gameObject.SetActive(false);
        mUI_Button.transform.GetChild(1).gameObject.SetActive(false);
        mUI_Button.transform.GetChild(2).gameObject.SetActive(true);
    }
    public void SkyExitGame()
    {
        mUI_Button.SetActive(true);
        mUI_Button.transform.GetChild(0).gameObject.SetActive(true);
        mUI_Button.transform.GetChild(1).gameObject.SetActive(true);
        mUI_Button.transform.GetChild(2).gameObject.SetActive(false);
    }
    /// <summary>
    /// Normal run start: loads the prop counts, styles each prop button by whether it is owned or
    /// affordable, and resets the counters and power bar.
    /// </summary>
    private void Init_2()
    {
        mUI_Button.SetActive(false);
        mSprintCount = int.Parse(GameServer.OnCheckRole("Prop0"));
        mFullEnergyCount = int.Parse(GameServer.OnCheckRole("Prop1"));
        mDoubleRewardCount = int.Parse(GameServer.OnCheckRole("Prop2"));
        ShowPropNum();
        // Unaffordable means none owned and under the price: 0 owned with 599 money gets the grey
        // set, while 600 money gets "0001" with the "goumai" caption; Click checks for "0001", so
        // the grey state blocks use.
        if (mSprintCount == 0 && Share.mMoney < 600)
        {
            mSprintSprite.spriteName = "001";
            mSprintShow.spriteName = "huigoumai";
            mSprintKuang.spriteName = "huixq";
        }
        else
        {
            mSprintSprite.spriteName = "0001";
            if (mSprintCount != 0)
            {
                mSprintShow.spriteName = "shiyong";
            }
            else
            {
                mSprintShow.spriteName = "goumai";
            }
        }
        if (mFullEnergyCount == 0 && Share.mMoney < 600)
        {
            mFullEnergySprite.spriteName = "002";
            mFullEnergyShow.spriteName = "huigoumai";
            mFullEnergyKuang.spriteName = "huixq";
        }
        else
        {
            mFullEnergySprite.spriteName = "0002";
            if (mFullEnergyCount != 0)
            {
                mFullEnergyShow.spriteName = "shiyong";
            }
            else
            {
                mFullEnergyShow.spriteName = "goumai";
            }
        }
        // Double reward has a lower price of 400, matching the amount Click deducts.
        if (mDoubleRewardCount == 0 && Share.mMoney < 400)
        {
            mDoubleRewardSprite.spriteName = "003";
            mDoubleRewardShow.spriteName = "huigoumai";
            mDoubleRewardKuang.spriteName = "huixq";
        }
        else
        {
            mDoubleRewardSprite.spriteName = "0003";
            if (mDoubleRewardCount != 0)
            {
                mDoubleRewardShow.spriteName = "shiyong";
            }
            else
            {
                mDoubleRewardShow.spriteName = "goumai";
            }
        }
        // The live kill label restarts at "0" each run, while the lifetime and layer counts are
        // reloaded below.
        nKillNumber.text = "0";
        nKillNumber.transform.parent.gameObject.SetActive(true);
        nScore.transform.parent.gameObject.SetActive(true);
        mDistance = 0;
        mUI_Button.SetActive(true);
        mPauseButton.SetActive(true);
        mSprint.SetActive(true);
        mFullEnergy.SetActive(true);
        mDoubleReward.SetActive(true);
        ResourceCache.getInstance().FullScreenAttack.SetActive(false);
        mPower.SetActive(true);
        mHuo.SetActive(false);
        mPowerValue.fillAmount = 0;
        killnum = int.Parse(GameServer.OnCheckRole("KillEnemyAll"));
        killLayer2 = int.Parse(GameServer.OnCheckRole("KillEnemyLayer2"));
        killLayer3 = int.Parse(GameServer.OnCheckRole("KillEnemyLayer3"));
    }

    /// <summary>
    /// Shows each prop count with up to three digit sprites named by two-digit strings and shifts
    /// them to stay centred: 7 shows "07" at x 0; 42 shows "02" at +5 and "04" at -5; 137 shows
    /// "07", "03" and "01" at 10, 0 and -10.
    /// </summary>
    private void ShowPropNum()
    {
        //sprint
        SprintCount[0].spriteName = (mSprintCount % 10).ToString("D2");
        if (mSprintCount / 100 == 0)
        {
            if (mSprintCount / 10 == 0)
            {
                SprintCount[0].transform.localPosition = new Vector3(0, 0, 0);
                SprintCount[1].gameObject.SetActive(false);
                SprintCount[2].gameObject.SetActive(false);
            }
            else
            {
                SprintCount[1].spriteName = (mSprintCount / 10).ToString("D2");
                SprintCount[0].transform.localPosition = new Vector3(5, 0, 0);
                SprintCount[1].transform.localPosition = new Vector3(-5, 0, 0);
                SprintCount[1].gameObject.SetActive(true);
                SprintCount[2].gameObject.SetActive(false);
            }
        }
        else
        {
            // The hundreds slot takes count / 100 whole, so 1234 gives the name "12".
            SprintCount[2].spriteName = (mSprintCount / 100).ToString("D2");
            SprintCount[1].spriteName = (mSprintCount % 100 / 10).ToString("D2");
            SprintCount[0].transform.localPosition = new Vector3(10, 0, 0);
            SprintCount[1].transform.localPosition = new Vector3(0, 0, 0);
            SprintCount[2].transform.localPosition = new Vector3(-10, 0, 0);
            SprintCount[1].gameObject.SetActive(true);
            SprintCount[2].gameObject.SetActive(true);
        }
        //FullEnergy
        FullEnergyCount[0].spriteName = (mFullEnergyCount % 10).ToString("D2");
        if (mFullEnergyCount / 100 == 0)
        {
            if (mFullEnergyCount / 10 == 0)
            {
                FullEnergyCount[0].transform.localPosition = new Vector3(0, 0, 0);
                FullEnergyCount[1].gameObject.SetActive(false);
                FullEnergyCount[2].gameObject.SetActive(false);
            }
            else
            {
                FullEnergyCount[1].spriteName = (mFullEnergyCount / 10).ToString("D2");
                FullEnergyCount[0].transform.localPosition = new Vector3(5, 0, 0);
                FullEnergyCount[1].transform.localPosition = new Vector3(-5, 0, 0);
                FullEnergyCount[1].gameObject.SetActive(true);
                FullEnergyCount[2].gameObject.SetActive(false);
            }
        }
        else
        {
            FullEnergyCount[2].spriteName = (mFullEnergyCount / 100).ToString("D2");
            FullEnergyCount[1].spriteName = (mFullEnergyCount % 100 / 10).ToString("D2");
            FullEnergyCount[0].transform.localPosition = new Vector3(10, 0, 0);
            FullEnergyCount[1].transform.localPosition = new Vector3(0, 0, 0);
            FullEnergyCount[2].transform.localPosition = new Vector3(-10, 0, 0);
            FullEnergyCount[1].gameObject.SetActive(true);
            FullEnergyCount[2].gameObject.SetActive(true);
        }
        //DoubleReward
        DoubleRewardCount[0].spriteName = (mDoubleRewardCount % 10).ToString("D2");
        if (mDoubleRewardCount / 100 == 0)
        {
            if (mDoubleRewardCount / 10 == 0)
            {
                DoubleRewardCount[0].transform.localPosition = new Vector3(0, 0, 0);
                DoubleRewardCount[1].gameObject.SetActive(false);
                DoubleRewardCount[2].gameObject.SetActive(false);
            }
            else
            {
                DoubleRewardCount[1].spriteName = (mDoubleRewardCount / 10).ToString("D2");
                DoubleRewardCount[0].transform.localPosition = new Vector3(5, 0, 0);
                DoubleRewardCount[1].transform.localPosition = new Vector3(-5, 0, 0);
                DoubleRewardCount[1].gameObject.SetActive(true);
                DoubleRewardCount[2].gameObject.SetActive(false);
            }
        }
        else
        {
            DoubleRewardCount[2].spriteName = (mDoubleRewardCount / 100).ToString("D2");
            DoubleRewardCount[1].spriteName = (mDoubleRewardCount % 100 / 10).ToString("D2");
            DoubleRewardCount[0].transform.localPosition = new Vector3(10, 0, 0);
            DoubleRewardCount[1].transform.localPosition = new Vector3(0, 0, 0);
            DoubleRewardCount[2].transform.localPosition = new Vector3(-10, 0, 0);
            DoubleRewardCount[1].gameObject.SetActive(true);
            DoubleRewardCount[2].gameObject.SetActive(true);
        }


    }

    /// <summary>
    /// Opens the revive panel over the transparent overlay and hides the red screen.
    /// </summary>
    public void ResurgenceProp()
    {
        ResourceCache.getInstance().RedScreen.SetActive(false);
        mTransparentScene.SetActive(true);
        mResurgenceScene.SetActive(true);
    }

    /// <summary>
    /// Ends the run: hides the HUD, shows the game-over panel, saves the round, fills the panel's
    /// labels, starts the reward count-up, and stops the score ticker and skill power.
    /// </summary>
    private void GameOverScene()
    {
        SoundsManager.getInstance().PlayGameOverSound();
        nKillNumber.transform.parent.gameObject.SetActive(false);
        nScore.transform.parent.gameObject.SetActive(false);
        mUI_Button.SetActive(false);
        if (SkillButtonManager.Instance().E_HunYin != null)
        {
            SkillButtonManager.Instance().E_HunYin.SetActive(false);
            SkillButtonManager.Instance().E_TuCi.SetActive(false);
        }
        mResurgenceScene.SetActive(false);
        mGameOverScene.SetActive(true);
        // Must come before RankInfo is read, since OnGameDataHandler calls UpdateRank, so the best
        // figures can include this round.
        OnGameDataHandler();
        mBestScore.text = ReadWriteData.RankInfo[0].score.ToString();
        mBestKillNumber.text = ReadWriteData.RankInfo[0].killArmyNum.ToString();
        mKillNumber.text = Share.mKillNumber.ToString();
        mScore.text = Share.mScore.ToString();
        mReward.text = "0";
        // The reward label starts at "0" and climbs one step per ShowReward call.
        InvokeRepeating("ShowReward", 0.001f, 0.001f);
        CancelInvoke("RunDistance");
        mPower.SetActive(false);
        GameServer.GamePause();
        SkillManager.Instance().StopSkillPower();
        DecYeZiManager.getInstance().DontShowStyle();
    }

    /// <summary>
    /// Adds one to the shown reward, capped at Share.mReward, and cancels itself on reaching it;
    /// with a reward of 0 the first call shows 0 and stops.
    /// </summary>
    private void ShowReward()
    {
        SoundsManager.getInstance().PlayScoreAddSound();
        mReward.text = System.Math.Min(int.Parse(mReward.text) + 1, Share.mReward).ToString();
        if (int.Parse(mReward.text) >= Share.mReward)
        {
            SoundsManager.getInstance().StopScoreAddSound();
            CancelInvoke("ShowReward");
        }
    }

    /// <summary>
    /// One handler for every button, dispatched on obj.name; the checks are independent ifs, so a
    /// click runs each branch whose name and condition match.
    /// </summary>
    private void Click(GameObject obj)
    {
        // Pause is ignored while the player is dead or a sky scene switch is in progress.
        if (obj.name == "PauseButton" && !PlayerCache.getInstance().Player.IsDead)
        {
            if (SkyManager.getInstance().SceneSwitchState)
            {
                return;
            }
            if (GameServer.InSkyScene)
            {
                GameServer.GameSkyPause();
            }
            else
            {
                GameServer.GamePause();
            }
            mTransparentScene.SetActive(true);
            mStopScene.SetActive(true);
        }
        // Resume always restores timeScale and clears homePause, but restarts the game only if the
        // player is alive.
        if (obj.name == "ResumeButton")
        {
            GameServer.homePause = false;
            Time.timeScale = 1.0f;
            if (!PlayerCache.getInstance().Player.IsDead)
            {
                if (GameServer.InSkyScene)
                {
                    GameServer.GameSkyResume();
                }
                else
                {
                    GameServer.GameResume();
                }
            }
            mTransparentScene.SetActive(false);
            mStopScene.SetActive(false);
            //处理新手教学出现问题。
            if (Share.isGuidance)
            {
                mUI_Button.SetActive(false);
                mSkillNode.SetActive(true);
                mUI_Button.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        if (obj.name == "BackButton")
        {
            GameServer.homePause = false;
            Time.timeScale = 1.0f;
            if (GameServer.InSkyScene)
            {
                GameServer.GameSkyStop();
            }
            if (SkillButtonManager.Instance().E_HunYin != null)
            {
                SkillButtonManager.Instance().E_HunYin.SetActive(false);
                SkillButtonManager.Instance().E_TuCi.SetActive(false);
            }
            // Round data is cleared before saving, so OnGameDataHandler must not depend on what
            // the clean-up resets.
            GameServer.GameOverDataClean();
            OnGameDataHandler();
            SoundsManager.getInstance().PlayMenuBgSound();
            Share.mUIManager.showUI(0);
            DecYeZiManager.getInstance().ShowMenuStyle();
        }
        // Use requires the lit sprite name set by Init_2 and either an owned item or enough money;
        // the item is then hidden for the rest of the run.
        if (obj.name == "Sprint" && mSprintSprite.spriteName == "0001" && (mSprintCount != 0 || Share.mMoney >= 600))
        {
            mSprint.SetActive(false);
            Share.flag_s = true;
            SkillManager.Instance().UseSkillJTC();
            SkillButtonManager.Instance().SetSkillIconType(Constant.Skill_OFFUSE_ID);
            // Owned boosts are spent first; with none owned the price is taken from local money,
            // if it is enough, and reported both as bought and as used.
            if (mSprintCount != 0)
            {
                mSprintCount--;
                GameServer.useItem(13, 1, 600);
            }
            else
            {
                SoundsManager.getInstance().PlayDeductGold();
                Share.mMoney -= 600;
                GameServer.useItem(13, 1, 600);
                GameServer.buyItem(13, 1, 600);
            }
            SoundsManager.getInstance().PlaySwallowSound();
        }
        // Full energy fills the player's skill power to the maximum right away.
        if (obj.name == "FullEnergy" && mFullEnergySprite.spriteName == "0002" && (mFullEnergyCount != 0 || Share.mMoney >= 600))
        {
            Share.flag_fe = true;
            PlayerCache.getInstance().Player.SkillPowerValue = Constant.SkillPowerMaxValue;
            if (mFullEnergyCount != 0)
            {
                mFullEnergyCount--;
                GameServer.useItem(14, 1, 600);
            }
            else
            {
                SoundsManager.getInstance().PlayDeductGold();
                Share.mMoney -= 600;
                GameServer.useItem(14, 1, 600);
                GameServer.buyItem(14, 1, 600);
            }
            mFullEnergy.SetActive(false);
            SoundsManager.getInstance().PlaySwallowSound();
        }
        // flag_dr doubles the reward in OnGameDataHandler; Init_ clears it at the next run start.
        if (obj.name == "DoubleReward" && mDoubleRewardSprite.spriteName == "0003" && (mDoubleRewardCount != 0 || Share.mMoney >= 400))
        {
            Share.flag_dr = true;
            if (mDoubleRewardCount != 0)
            {
                mDoubleRewardCount--;
                GameServer.useItem(15, 1, 400);
            }
            else
            {
                SoundsManager.getInstance().PlayDeductGold();
                Share.mMoney -= 400;
                GameServer.useItem(15, 1, 400);
                GameServer.buyItem(15, 1, 400);
            }
            mDoubleReward.SetActive(false);
            SoundsManager.getInstance().PlaySwallowSound();
        }

        if (obj.name == "R_btn")
        {
            GameServer.DianXin("YOUR_PAY_CODE");
        }
        // Declining the revive goes straight to the game-over panel.
        if (obj.name == "CancleButton")
        {
            GameOverScene();
        }
        // PlayAgain and Exit jump the reward label to its final value and stop the count-up and
        // its sound before leaving.
        if (obj.name == "PlayAgain")
        {
            GameServer.GameOverDataClean();
            Share.mUIManager.showUI(1);
            SoundsManager.getInstance().PlayGameBgSound();

            mReward.text = Share.mReward.ToString();
            CancelInvoke("ShowReward");
            SoundsManager.getInstance().StopScoreAddSound();
        }
        if (obj.name == "Exit")
        {
            Share.mUIManager.showUI(0);
            GameServer.GameOverDataClean();
            SoundsManager.getInstance().PlayMenuBgSound();
            DecYeZiManager.getInstance().ShowMenuStyle();

            mReward.text = Share.mReward.ToString();
            CancelInvoke("ShowReward");
            SoundsManager.getInstance().StopScoreAddSound();
        }
        // Tapping the overlay while the game-over panel is up skips the reward count-up.
        if (obj.name == "TransparentScene" && mGameOverScene.activeSelf)//当游戏结束时有效
        {
            mReward.text = Share.mReward.ToString();
            SoundsManager.getInstance().StopScoreAddSound();
            CancelInvoke("ShowReward");
        }
    }

    /// <summary>
    /// Unhooks every handler added in Init and stops all pending repeating calls such as the score
    /// and reward tickers.
    /// </summary>
    void OnDestroy()
    {
        UIEventListener.Get(mSprint).onClick -= Click;
        UIEventListener.Get(mFullEnergy).onClick -= Click;
        UIEventListener.Get(mDoubleReward).onClick -= Click;

        UIEventListener.Get(mResurgence).onClick -= Click;
        UIEventListener.Get(mPlayAgain).onClick -= Click;
        UIEventListener.Get(mExit).onClick -= Click;

        UIEventListener.Get(mPauseButton).onClick -= Click;
        UIEventListener.Get(mResumeButton).onClick -= Click;
        UIEventListener.Get(mBackButton).onClick -= Click;

        UIEventListener.Get(mTransparentScene).onClick -= Click;

        UIEventListener.Get(mCancelButton).onClick -= Click;

        CancelInvoke();
    }

    /// <summary>
    /// Per-frame work: the honour banner every frame, plus the invincibility and full-screen attack
    /// timers while each is active.
    /// </summary>
    void Update()
    {
        /////////////////////////////////////////////Honour////////////////////////////////////////////
        ControlHonourTitle();//此方法必须在此处，放到ui赠礼报错
        //////////////////////////////////////////////Invincible/////////////////////////////////////////
        if (PlayerCache.getInstance().Player.Invincible)
        {
            ControlInvincible();
        }
        if (ResourceCache.getInstance().FullScreenAttack.activeSelf)
        {
            ControlFullScreenAttack();
        }
    }

    /// <summary>
    /// FullScreenAttackTime is an absolute Time.time deadline; the effect drifts up 8 units per
    /// second while the camera moves and is hidden when the deadline passes.
    /// </summary>
    private void ControlFullScreenAttack()
    {
        // While the camera is stopped the attack's end is pushed later by each frame's time, so
        // pauses do not use up the attack.
        if (CameraMove.MoveScale == 0)
        {
            PlayerCache.getInstance().Player.FullScreenAttackTime += Time.deltaTime;
        }
        // Passing the deadline hides the effect and zeroes the time; zero is then the idle value.
        if (Time.time >= PlayerCache.getInstance().Player.FullScreenAttackTime)
        {
            ResourceCache.getInstance().FullScreenAttack.SetActive(false);
            PlayerCache.getInstance().Player.FullScreenAttackTime = 0;
        }
        else
        {
            if (CameraMove.MoveScale != 0)
            {
                ResourceCache.getInstance().FullScreenAttack.transform.Translate(Vector3.up * 8 * Time.deltaTime);
            }
        }
    }
    /// <summary>
    /// InvincibleTime is an absolute deadline pushed back by paused frames: a deadline of 12.0 with
    /// 0.5 s stopped ends at 12.5, then both revive effects are hidden and the flag cleared.
    /// </summary>
    private void ControlInvincible()
    {
        if (CameraMove.MoveScale == 0 && PlayerCache.getInstance().Player.Invincible)
        {
            PlayerCache.getInstance().Player.InvincibleTime += Time.deltaTime;
        }
        if (Time.time >= PlayerCache.getInstance().Player.InvincibleTime)
        {
            PlayerCache.getInstance().Player.ResurgenceByProp.SetActive(false);
            PlayerCache.getInstance().Player.ResurgenceByOneself.SetActive(false);
            PlayerCache.getInstance().Player.InvincibleTime = 0;
            PlayerCache.getInstance().Player.Invincible = false;
        }
    }

    /// <summary>
    /// Banner timeline measured from Share.mtime: slides left for 0.6 s, holds until 0.9 s, slides
    /// right with mComplete shown until 1.5 s, then shows the next queued honour or ends.
    /// </summary>
    private void ControlHonourTitle()
    {
        if (Share.flag)
        {
            if (Time.time <= Share.mtime + 0.6f)
            {
                mHonourTitle.SetActive(true);
                mHonourTitle.transform.Translate(Vector3.left * Time.deltaTime * moveScale);
            }
            else if (Time.time > Share.mtime + 0.9f && Time.time <= Share.mtime + 1.5f)
            {
                mComplete.SetActive(true);
                mHonourTitle.transform.Translate(Vector3.right * Time.deltaTime * moveScale);
            }
            else if (Time.time > Share.mtime + 1.5f)
            {
                // The banner is snapped back to x 630 only if it ended left of there, so the next
                // slide starts from the same place.
                if (mHonourTitle.transform.localPosition.x < 630)
                {
                    mHonourTitle.transform.localPosition = new Vector3(630, 140, 0);
                }
                // HonourIndex is consumed first in, first out; each entry restarts the timeline by
                // resetting Share.mtime to now.
                if (GameServer.HonourIndex.Count != 0)
                {
                    mHonourLabel.text = Share.HonourTitle[GameServer.HonourIndex[0]];
                    Share.mtime = Time.time;
                    GameServer.HonourIndex.RemoveAt(0);
                }
                else
                {
                    // An empty queue clears Share.flag, so the banner stays hidden until other
                    // code sets the flag again.
                    Share.flag = false;
                    mHonourTitle.SetActive(false);
                    mComplete.SetActive(false);
                }
            }
        }
    }
}
