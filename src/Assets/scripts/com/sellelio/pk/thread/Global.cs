/*
 * Runs the game's shared loop from one object that survives scene loads. On Awake it loads the XML
 * config, the saved data and the audio cache, and each frame it scrolls the main camera right
 * while the game is not paused. Timed refreshes run through InvokeRepeating wrappers that call the
 * static execute methods of RoadThread, EnemyThread, BuildingThread, MidBgThread and SkyThead;
 * they are started and stopped in matching pairs. Switches between the main and sky scenes are
 * chained with delayed Invoke calls, so the screen effect and break animation play before the
 * scene state changes, and SkyManager.SceneSwitchState stays true for that time. Escape, app pause
 * and purchase callbacks read and set the static flags on GameServer.
 */
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;
using UnityEngine;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.util;

namespace Assets.scripts.com.sellelio.pk.thread
{
    class Global :MonoBehaviour
    {
        /// <summary>
        /// Unity runs every Awake in a scene before any Start, so the config, saved data and audio
        /// cache are loaded before other scripts start.
        /// </summary>
        void Awake()
        {
            XMLConfigParseData.loadXmlConfig();
            ReadWriteData.ReadFile();
            AudioClipCache.Instance();
        }
        void Start() 
        {
            DontDestroyOnLoad(this.gameObject);
            // The first instance records itself in ResourceCache.GlobalObject and lives on. A copy
            // made when a scene loads again destroys itself, so Update and the timers never run
            // twice. It is marked DontDestroyOnLoad before the check and then destroyed in the
            // same call.
            if (null == ResourceCache.getInstance().GlobalObject)
            {
                ResourceCache.getInstance().GlobalObject = this.gameObject;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        void Update()
        {
            if (!GameServer.IsGamePause)
            {
                // The camera moves by CameraSpeed times MoveScale units per second, scaled by
                // deltaTime so the speed does not depend on frame rate. For example, a speed of
                // 300, a scale of 1 and a 0.02 s frame move it 6 units.
                Camera.main.transform.localPosition += new Vector3(Constant.CameraSpeed * CameraMove.MoveScale * Time.deltaTime, 0, 0);
            }

            //按ESC键弹出退出游戏界面
            if (Input.GetKeyDown(KeyCode.Escape) && ResourceCache.getInstance().IsExitGame != null)
            {
                ResourceCache.getInstance().IsExitGame.SetActive(true);
                // Pausing happens only inside a level (inCustoms). The main scene pauses through
                // GamePause and sets timeScale to 0, which stops all deltaTime-based movement. The
                // sky scene uses GameSkyPause and leaves timeScale alone.
                if (GameServer.inCustoms)
                {
                    if (!GameServer.InSkyScene)
                    {
                        GameServer.GamePause();
                        Time.timeScale = 0;
                    }
                    else
                    {
                        GameServer.GameSkyPause();
                    }
                }
            }

            // The sky enemy and road containers shift left by the same amount per frame that the
            // camera shifts right. While both run, they keep their place on screen.
            if (GameServer.InSkyScene && !SkyManager.getInstance().IsPause)
            {
                ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition -= new Vector3(Constant.CameraSpeed * CameraMove.MoveScale * Time.deltaTime, 0, 0);
                ResourceCache.getInstance().SkyRoadGameObject.transform.localPosition -= new Vector3(Constant.CameraSpeed * CameraMove.MoveScale * Time.deltaTime, 0, 0);
            }
        }

        /// <summary>
        /// Each timer first fires after 0.1 s. After that the road repeats every 1 s and the enemy,
        /// building and mid-background timers every 1.5 s. StopGameThread should run before this is
        /// called again, because each call schedules another repeat of every name.
        /// </summary>
        public void StartGameThread() 
        {
            GameServer.IsGamePause = false;
            InvokeRepeating("RoadThreadRun", 0.1f, 1f);
            InvokeRepeating("EnemyThreadRun", 0.1f, 1.5f);
            InvokeRepeating("BuildingThreadRun", 0.1f, 1.5f);
            InvokeRepeating("MidBgRun", 0.1f, 1.5f);
        }
        public void StopGameThread()
        {
            CancelInvoke("RoadThreadRun");
            CancelInvoke("EnemyThreadRun");
            CancelInvoke("BuildingThreadRun");
            CancelInvoke("MidBgRun");
            CancelInvoke("CameraThreadRun");
        }

        /// <summary>
        /// The guide mode refreshes only the road, at 1.5 s instead of 1 s, and the mid background.
        /// It spawns no enemies or building bullets.
        /// </summary>
        public void StartGuideThread()
        {
            GameServer.IsGamePause = false;
            InvokeRepeating("RoadThreadRun", 0.1f, 1.5f);
            InvokeRepeating("MidBgRun", 0.1f, 1.5f);
        }

        public void StopGuideThread()
        {
            CancelInvoke("RoadThreadRun");
            CancelInvoke("MidBgRun");
        }

        /// <summary>
        /// InvokeRepeating schedules methods of this component by name. These wrappers let it drive
        /// the static execute methods of the other classes.
        /// </summary>
        void RoadThreadRun()
        {
            RoadThread.execute();
        }

        void EnemyThreadRun()
        {
            EnemyThread.execute();
        }

        //创建建筑子弹
        void BuildingThreadRun()
        {
            BuildingThread.execute();
        }

        //中景图刷新
        void MidBgRun()
        {
            MidBgThread.execute();
        }

        //开始天空刷怪线程
        public void StartSkyGameThread()
        {
            // Sky enemies refresh every 0.4 s, starting after 0.1 s.
            InvokeRepeating("SkyThreadRun", 0.1f, 0.4f);
        }
        //停止天空刷怪线程
        public void StopSkyGameThread()
        {
            // InSkyScene is cleared here, so from the next frame Update stops shifting the sky
            // containers.
            GameServer.InSkyScene = false;
            CancelInvoke("SkyThreadRun");
        }
        //天空刷怪线程
        void SkyThreadRun()
        {
            SkyThead.execute();
        }

        /// <summary>
        /// Sets the switch state and starts the screen effect, then calls thenToMainScene 0.3 s
        /// later. The switch sound is skipped while homePause is set.
        /// </summary>
        public void DelayToMainScene()
        {
            if (!GameServer.homePause)
            {
                SoundsManager.getInstance().PlaySceneSwitchSound();
            }

            SkyManager.getInstance().SceneSwitchState = true;
            ResourceCache.getInstance().ScreenEffect.Play();
            Invoke("thenToMainScene", 0.3f);
        }

        /// <summary>
        /// Hides the skill button and power display for the sky scene and stops the looping sound
        /// if it plays. The actual switch runs in toSkyScene 0.3 s later.
        /// </summary>
        public void DelayToSkyScene()
        {
            if (!GameServer.homePause)
            {
                SoundsManager.getInstance().PlaySceneSwitchSound();
            }

            ResourceCache.getInstance().ScreenEffect.Play();
            UIDisplay.Instance.mSkillNode.transform.FindChild("SkillButton").gameObject.SetActive(false);
            UIDisplay.Instance.mPower.SetActive(false);
            if (SoundsManager.getInstance().isPlayFeiBiao) 
            {
                SoundsManager.getInstance().StopFeiBiaoSound();
            }
            Invoke("toSkyScene", 0.3f);
        }
        //切换到天空场景
        private void toSkyScene()
        {
            // Puts the player at the X saved from the main scene, with Y 0 and Z -2, and turns its
            // collider into a trigger.
            SkyManager.getInstance().SceneSwitchState = false;
            GameServer.toSkyScene();
            PlayerCache.getInstance().Player.GameObject.transform.localPosition = new Vector3(GameServer.PlayerMainScenePos.x, 0, -2);
            PlayerCache.getInstance().Player.GameObject.collider.isTrigger = true;
        }

        //切换到主场景
        public void thenToMainScene()
        {
            // Clears the switch state and kills enemies within 960 units. It then plays the break
            // animation from a reset, resumes the game and the player, and clears both sky flags.
            // Finally it restores the skill button and power display that DelayToSkyScene hid.
            SkyManager.getInstance().SceneSwitchState = false;

            
            GameServer.toMainScene();
            SkillManager.Instance().KillEnemyInArea(960);
            ResourceCache.getInstance().PoSuiObject.SetActive(true);
            ResourceCache.getInstance().PoSuiAnimation.Reset();
            ResourceCache.getInstance().PoSuiAnimation.enabled = true;
            
            if (!GameServer.homePause)
            {
                SoundsManager.getInstance().PlayScreenBreakSound();
            }
            
            GameServer.GameResume();
            GameServer.PlayerResume();
            GameServer.InSkyScene = false;
            GameServer.InSkySceneIng = false;
            UIDisplay.Instance.SkyExitGame();
            UIDisplay.Instance.mSkillNode.transform.FindChild("SkillButton").gameObject.SetActive(true);
            UIDisplay.Instance.mPower.SetActive(true);
        }

        //切换到天空场景判断
        public void ChangeToSkyCheck()
        {
            // Only a living player enters the sky. The chain runs ChangeToSkyCheck, then
            // DelayToSkyScene after 0.5 s, then toSkyScene after 0.3 s more, so the scene changes
            // 0.8 s after the check.
            if (!PlayerCache.getInstance().Player.IsDead)
            {
                SkyManager.getInstance().SceneSwitchState = true;
                SkillManager.Instance().KillEnemyInArea(960);
                ResourceCache.getInstance().PoSuiObject.SetActive(true);
                ResourceCache.getInstance().PoSuiAnimation.Reset();
                ResourceCache.getInstance().PoSuiAnimation.enabled = true;

                if (!GameServer.homePause)
                {
                    SoundsManager.getInstance().PlayScreenBreakSound();
                }

                Invoke("DelayToSkyScene", 0.5f);
            }
        }

        private Transform playerTf;

        void ChangePlayerControl()
        {
            playerTf = PlayerCache.getInstance().Player.GameObject.transform;
            // Pushes the player toward Y 50 at 4 units per second, downward from above and upward
            // from below. At exactly 50 the velocity is left unchanged.
            if (playerTf.localPosition.y > 50)
            {
                PlayerCache.getInstance().PlayerRigid.velocity = new Vector3(0, -4, 0);
            }
            else if (playerTf.localPosition.y < 50)
            {
                PlayerCache.getInstance().PlayerRigid.velocity = new Vector3(0, 4, 0);
            }

            // Polls every 0.01 s, starting right away, until the player reaches Y 50.
            InvokeRepeating("ChangePlayerPos", 0f, 0.01f);
        }

        void ChangePlayerPos()
        {
            // Once the player passes 50 in the direction it is moving, it is snapped to exactly
            // 50. This lets the float equality test below succeed. For example, a player at Y 30
            // rising at 4 units per second is set to 50 on the first poll after it crosses.
            if (PlayerCache.getInstance().PlayerRigid.velocity.y > 0)
            {
                if (playerTf.localPosition.y > 50)
                {
                    playerTf.localPosition = new Vector3(playerTf.localPosition.x, 50, playerTf.localPosition.z);
                }
            }
            else if (PlayerCache.getInstance().PlayerRigid.velocity.y < 0)
            {
                if (playerTf.localPosition.y < 50)
                {
                    playerTf.localPosition = new Vector3(playerTf.localPosition.x, 50, playerTf.localPosition.z);
                }
            }

            // At the target the polling stops. The jump sprite is set, gravity is turned back on,
            // and both the player and the game are paused.
            if (playerTf.localPosition.y == 50)
            {
                CancelInvoke("ChangePlayerPos");
                PlayerCache.getInstance().Player.Sprite.spriteName = "tiaoyue02";
                PlayerCache.getInstance().PlayerRigid.useGravity = true;
                GameServer.PlayerPause();
                GameServer.GamePause();

            }
        }

        public void SkyPlayerMove()
        {
            // After 0.3 s, delayPlayerMove makes the player visible again and resumes it.
            Invoke("delayPlayerMove", 0.3f);
        }

        public void delayPlayerMove()
        {
            PlayerCache.getInstance().Player.GameObject.SetActive(true);
            GameServer.PlayerResume();
        }

        //游戏暂停方法
        bool isPause = false;
        void OnApplicationPause(bool pauseStatus)
        {
            // Unity passes true when the app goes to the background.
            if (pauseStatus)
            {
                isPause = true;
                GameServer.homePause = true;
                // Pauses only inside a level, and only when neither the transparent overlay nor
                // the exit dialog is already shown. The overlay is turned on at the end of this
                // block, so it stops the block from running again.
                if (GameServer.inCustoms && !ResourceCache.getInstance().mTransparentScene.activeSelf && !ResourceCache.getInstance().IsExitGame.activeSelf )
                {
                    if (!GameServer.InSkyScene)
                    {
                        if (PlayerCache.getInstance().Player.IsDead)
                        {
                            // A dead player also has timeScale frozen.
                            Time.timeScale = 0;
                        }
                        GameServer.GamePause();
                        // Shows the stop screen when the in-game buttons are visible. Otherwise it
                        // falls back to the guidance exit screen.
                        if (UIDisplay.Instance.mUI_Button.activeSelf)
                            UIDisplay.Instance.mStopScene.SetActive(true);
                        else
                            UIDisplay.Instance.GuidanceExitGame();
                    }
                    else
                    {
                        GameServer.GameSkyPause();
                        if (UIDisplay.Instance.mUI_Button.activeSelf)
                            UIDisplay.Instance.mStopScene.SetActive(true);
                        else
                            UIDisplay.Instance.GuidanceExitGame();
                    }
                    ResourceCache.getInstance().mTransparentScene.SetActive(true);

                   
                }

            }
            else
            {
                isPause = false;
            }
        }

        public void OnBuySuccess(string str)
        {
            int money = 0;
            // The code is the last character of str. For example, "...3" gives 3, which adds
            // 10000. An empty str makes Substring throw, and a last character that is not a digit
            // makes int.Parse throw.
            int code = int.Parse(str.Substring(str.Length - 1, 1));
            switch (code)
            {
                case 1:
                    ResourceCache.getInstance().mTransparentScene.SetActive(false);
                    UIDisplay.Instance.mResurgenceScene.SetActive(false);
                    GameServer.GameResume();
                    PlayerCache.getInstance().Player.ResurgenceByProp.SetActive(true);
                    // The revived player is invincible until 2 seconds from now.
                    PlayerCache.getInstance().Player.InvincibleTime = Time.time + 2;
                    PlayerCache.getInstance().Player.Invincible = true;
                    PlayerCache.getInstance().Player.IsDead = false;
                    SoundsManager.getInstance().PlaySwallowSound();
                    SoundsManager.getInstance().PlayRoleRelifeSound();
                    break;
                case 2:
                    money = 5000;
                    break;
                case 3:
                    money = 10000;
                    break;
                case 4:
                    money=25000;
                    break;
                default:
                    break;
            }
            // AddMoney is called for every code. Code 1 and unknown codes pass 0.
            GameServer.AddMoney(money);
           
        }
    }
}
