using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.thread;
using Assets.scripts.com.sellelio.pk.util;

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.service
{
    class GameServer
    {
		private static Global GlobalClass;
        public static int sceneId = -1;
		
        public static int sceneNum = 3;
		
        public static bool inCustoms = false;
        public static bool homePause = false;


        private static bool isGamePause = true;

		

        private static bool inSkyScene = false;

		public static Vector3 PlayerMainScenePos;
		
        private static bool inSkySceneIng = false;
        public static List<int> HonourIndex = new List<int>();
        public static void addGameObject(GameObject parent, GameObject gameObject, Vector3 localPosition, Vector3 localScale)
        {
            gameObject.transform.parent = parent.transform;
            gameObject.transform.localPosition = localPosition;
            gameObject.transform.localScale = localScale;
        }
        public static GameObject instantiate(UnityEngine.Object obj, string name)
        {
            GameObject gameObj = UnityEngine.Object.Instantiate(ResourceCache.getInstance().PrefabPlayer) as GameObject;
            gameObj.name = name;
            return gameObj;
        }

        //create road
        public static Road createRoad(int sceneId, Vector3 vector)
        {
            GameObject gameObject = null;
			if(Share.isGuidance){
				//set guide scene id.
				GameServer.sceneId = 0;
			}
			
            switch (sceneId)
            {
				case -1:
				case 0://scene one
	                    gameObject = UnityEngine.Object.Instantiate(ResourceCache.getInstance().Scene1RoadPreFab) as GameObject;
	                    break;
	                case 1://scene two
	                    gameObject = UnityEngine.Object.Instantiate(ResourceCache.getInstance().Scene2RoadPreFab) as GameObject;
	                    break;
	                case 2://scene three
	                    gameObject = UnityEngine.Object.Instantiate(ResourceCache.getInstance().Scene3RoadPreFab) as GameObject;
	                    break;
            }
            Road road = new Road(sceneId, gameObject);

            addGameObject(RoadManager.getInstance().BaseRoadGameObject, road.GameObject, vector, new Vector3(1, 1, 1));
            return road;
        }
        public static float[] getRoadSize(int type)
        {
            float[] size = new float[2];
            switch (type)
            {
                case 0:
                    size[0] = 200;
                    size[1] = 113;
                    break;
                case 1:
                    size[0] = 198;
                    size[1] = 113;
                    break;
                case 2:
                    size[0] = 198;
                    size[1] = 113;
                    break;
            }
            return size;
        }
        public static int[] getMidBgSize(int sceneId)
        {
            int[] size = new int[2];
            switch (sceneId)
            {
                case 0:
                    size[0] = 400;
                    size[1] = 290;
                    break;
                case 1:
                    size[0] = 1024;
                    size[1] = 512;
                    break;
                case 2:
                    size[0] = 2000;
                    size[1] = 399;
                    break;
            }
            return size;
        }
        public static int[] getBgHouseSize(int type)
        {
            int[] size = new int[2];
            switch (type)
            {
                case 0:
                    break;
                case 1:
                    size[0] = 960; size[1] = 174;
                    break;
            }
            return size;
        }
        //判断游戏是否暂停
        public static bool IsGamePause
        {
            get { return GameServer.isGamePause; }
            set { GameServer.isGamePause = value; }
        }
        public static bool InSkyScene
        {
            get { return GameServer.inSkyScene; }
            set { GameServer.inSkyScene = value; }
        }
        public static bool InSkySceneIng
        {
            get { return GameServer.inSkySceneIng; }
            set { GameServer.inSkySceneIng = value; }
        }
        public static void initGame()
        {
    		
            ResourceCache.getInstance().PanelObject.SetActive(true);
    		ResourceCache.getInstance().GamePanelObject.SetActive(true);
            ResourceCache.getInstance().PanelObject.transform.FindChild("UI_Display").gameObject.SetActive(false);
    		ResourceCache.getInstance().PanelObject.transform.FindChild("BackgroundNode").gameObject.SetActive(false);
    		
        }
        //Game Main Method.
		
		//if isGuide true made guide road.
        public static void GameStart(bool isGuide)
        {
            inCustoms = true;
			if(!isGuide){
				sceneId = UnityEngine.Random.Range(0, sceneNum);
				RoadManager.getInstance().initFirstRoad();
			}else{
				sceneId=0;
			}
			
			if(BackgroundMove.getInstance != null){
				BackgroundMove.getInstance.SelectBackground();
			}
            DecYeZiManager.getInstance().ShowGameStyle();
            ResourceCache.getInstance().PanelObject.transform.FindChild("UI_Display").gameObject.SetActive(true);
            ResourceCache.getInstance().PanelObject.transform.FindChild("BackgroundNode").gameObject.SetActive(true);
            BackgroundMove.ResetBackgroundMove();
            FrontDecMove.ResetFrontDecMove();
            ResetSceneDistance();
            ResourceCache.getInstance().GameMapType = 3;

            GameObject playerGameObject = instantiate(ResourceCache.getInstance().PrefabPlayer, "Player");
            addGameObject(ResourceCache.getInstance().PanelObject, playerGameObject, Constant.PLAYER_POSITION, new Vector3(1, 1, 1));
            Player player = new Player("Player");
            player.GameObject = playerGameObject;
            PlayerCache.getInstance().Player = player;
            PlayerCache.getInstance().PlayerRigid = playerGameObject.GetComponent<Rigidbody>();
            PlayerCache.getInstance().Player.mSpriteAnimationController = PlayerCache.getInstance().Player.GameObject.transform.FindChild("player").GetComponent<SpriteAnimationController>();
            UIDisplay.Instance.Init_();
            if (OnCheckRole("DefaultRole") == "4")
            {
                Share.isResurgence = true;
            }
            else
            {
                Share.isResurgence = false;
            }
            GlobalClass = ResourceCache.getInstance().GlobalObject.GetComponent<Global>();
			
			if(isGuide){
				GlobalClass.StartGuideThread();
			}else{
				SkillManager.Instance().ReStartSkillPower();
				GlobalClass.StartGameThread();
			}
            
            SoundsManager.getInstance().PlayGameBgSound();

            if (null == ResourceCache.getInstance().GamePanelGameObject)
            {
                ResourceCache.getInstance().GamePanelGameObject = GameObject.Find("GamePanel");
            }
            if (null == ResourceCache.getInstance().SkyPanelGameObject)
            {
                ResourceCache.getInstance().SkyPanelGameObject = GameObject.Find("sky");
                if (null == ResourceCache.getInstance().SkyRoadGameObject)
                {
                    ResourceCache.getInstance().SkyRoadGameObject = ResourceCache.getInstance().SkyPanelGameObject.transform.FindChild("sky_road").gameObject;
                }
                if (null == ResourceCache.getInstance().SkyEnemyGameObject)
                {
                    ResourceCache.getInstance().SkyEnemyGameObject = ResourceCache.getInstance().SkyPanelGameObject.transform.FindChild("sky_enemy").gameObject;
                }
                ResourceCache.getInstance().SkyPanelGameObject.SetActive(false);
            }
            if (null == ResourceCache.getInstance().BackgroundNodeGameObject)
            {
                ResourceCache.getInstance().BackgroundNodeGameObject = GameObject.Find("BackgroundNode");
            }
            SkyManager.getInstance().Power = 0;
            SkyManager.getInstance().SceneSwitchState = false;
        }
		

		public static void StopGuideScene()
        {
            Share.isGuidance = false;
            GlobalClass = ResourceCache.getInstance().GlobalObject.GetComponent<Global>();
            GlobalClass.StopGuideThread();
			RoadManager.getInstance().RemoveAllRoads();
            MidBgManager.getInstance().RemoveAllMidBgs();
            EnemyManager.getInstance().ClearGuideEnemies();
			BuildingManager.getInstance().ClearGuideBuildings();
            UnityEngine.Object.Destroy(PlayerCache.getInstance().Player.GameObject);
            Share.mUIManager.showUI(1);
        }
        public static void ResetSceneDistance()
        {
            ResourceCache.getInstance().BuildConfigID = 0;
            ResourceCache.getInstance().EnemyConfigID = 0;
            ResourceCache.getInstance().BuildOutLength = 0;
            ResourceCache.getInstance().EnemyOutLength = 0;
            Constant.SkillSpeedScale = Constant.NO_SKILL_SPEED_SCALE;
            Camera.main.transform.localPosition = Vector3.zero;
        }

        /*
         * 游戏暂停
         * 游戏暂停时暂停所有敌人的脚本运行
         */
        public static void GamePause()
        {
        	
            if (SkyManager.getInstance().SceneSwitchState || UIDisplay.Instance.mResurgenceScene.activeSelf)
            {
                Time.timeScale = 0;
            }
            isGamePause = true;
            if (Share.isGuidance)
            {
				GlobalClass.StopGuideThread();
			}else{
				GlobalClass.StopGameThread();
	            EnemyManager.getInstance().AllEnemyAnimationPause();
			}
            SkillManager.Instance().PauseSkillIncrease();
            SoundsManager.getInstance().PauseMusic();
            PlayerPause();
        }


        /*
         * 分屏暂停
         */
        public static void GameSkyPause()
        {
            if (InSkyScene)
            {
                Time.timeScale = 0;
            }
            SkyManager.getInstance().IsPause = true;
            SkyManager.getInstance().AllEnemyAnimationPause();
            SkillManager.Instance().PauseSkillIncrease();
            SoundsManager.getInstance().PauseMusic();
            PlayerPause();
            int i;
            for (i = 0; i < 3; i++)
            {
                SpriteAnimationController mSprite = PlayerCache.getInstance().GhostingAnimation[i];
                if (mSprite != null)
                {
                    mSprite.PauseAnimation();
                }
            }
        }

        /**
         * 分屏恢复
         */
        public static void GameSkyResume()
        {
			ResourceCache.getInstance().mTransparentScene.SetActive(false);
            if (InSkyScene)
            {
                Time.timeScale = 1;
            }
            SkyManager.getInstance().IsPause = false;
            SkyManager.getInstance().AllEnemyAnimationResume();
            // Skill power stays paused for the whole sky stage: toSkyScene's GamePause paused it
            // and Global.thenToMainScene's GameResume resumes it.
            SkillManager.Instance().PauseSkillIncrease();
            SoundsManager.getInstance().PauseMusic();
            PlayerResume();
            int i;
            for (i = 0; i < 3; i++)
            {
                SpriteAnimationController mSprite = PlayerCache.getInstance().GhostingAnimation[i];
                if (mSprite != null)
                {
                    mSprite.ResumeAnimation();
                }
            }

        }


        /*
         * 分屏停止 
         */
        public static void GameSkyStop()
        {
            SkyManager.getInstance().IsPause = false;
            CameraMove.MoveScale = Constant.NO_SKILL_SPEED_SCALE;
            ResourceCache.getInstance().GamePanelGameObject.SetActive(true);
            ResourceCache.getInstance().BackgroundNodeGameObject.SetActive(true);
            ResourceCache.getInstance().SkyPanelGameObject.SetActive(false);
            GlobalClass = ResourceCache.getInstance().GlobalObject.GetComponent<Global>();
            GlobalClass.StopSkyGameThread();
            SkyManager.getInstance().clearAll();
        }

        /*
         * 游戏角色暂停
         */
        public static void PlayerPause()
        {
            SpriteAnimationController animation = PlayerCache.getInstance().Player.mSpriteAnimationController;
            if (null != animation)
            {
                animation.PauseAnimation();
            }
            Rigidbody playerRigidbody = PlayerCache.getInstance().Player.GameObject.GetComponent<Rigidbody>();
            if (playerRigidbody != null)
            {
                playerRigidbody.constraints = RigidbodyConstraints.FreezeAll;
            }
        }
        /*
         * 游戏角色恢复
         */
        public static void PlayerResume()
        {
            SpriteAnimationController animation = PlayerCache.getInstance().Player.mSpriteAnimationController;
            if (null != animation)
            {
                animation.ResumeAnimation();
            }
            Rigidbody playerRigidbody = PlayerCache.getInstance().Player.GameObject.GetComponent<Rigidbody>();
            if (playerRigidbody != null)
            {
                playerRigidbody.constraints = RigidbodyConstraints.FreezeAll ^ RigidbodyConstraints.FreezePositionY;
            }
            SoundsManager.getInstance().ResumeMusic();
         }

        /*
         * 游戏恢复
         * 
         */
        public static void GameResume()
        {
			ResourceCache.getInstance().mTransparentScene.SetActive(false);
            if (!InSkyScene)
            {
                Time.timeScale = 1;
            }
            isGamePause = false;
            if (Share.isGuidance)
            {
				GlobalClass.StartGuideThread();
			}else{
				GlobalClass.StartGameThread();
	            EnemyManager.getInstance().AllEnemyAnimationResume();
	            SkillManager.Instance().ResumeSkillIncrease();
			}
            PlayerResume();
        }
        /*
         * 游戏结束数据清空方法
         */
        public static void GameOverDataClean()
        {
            if (InSkyScene)
            {
                GameSkyStop();
            }
            inCustoms = false;
            isGamePause = true;
            GlobalClass.StopGameThread();
            RoadManager.getInstance().LastRoad = null;
			ResetSceneDistance();
            SkyManager.getInstance().Power = 0;
            SkyManager.getInstance().SceneSwitchState = false;
            RoadManager.getInstance().RemoveAllRoads();
            BuildingManager.getInstance().RemoveAllBuildings();
            EnemyManager.getInstance().RemoveAllEnemies();
            MidBgManager.getInstance().RemoveAllMidBgs();
            UnityEngine.Object.Destroy(PlayerCache.getInstance().Player.GameObject);
            ResourceCache.getInstance().GamePanelObject.SetActive(false);
            ResourceCache.getInstance().PanelObject.SetActive(false);
        }

        /*
         * 分屏场景
         */
        public static void toSkyScene()
        {
            InSkyScene = true;
			CameraMove.MoveScale = Constant.SKY_CAMERA_SPEED_SCALE;
			
			if(PlayerCache.getInstance().Player.InSkillJTC){
				CameraMove.MoveScale = PlayerCache.getInstance().Player.JTCCameraScale;
			}
			
            ResourceCache.getInstance().SkyEnemyConfigID = 0;
            ResourceCache.getInstance().SkyRoadConfigID = 0;
            ResourceCache.getInstance().SkyMapType = UnityEngine.Random.Range(0, 2);
            DecYeZiManager.getInstance().DontShowStyle();
            ResourceCache.getInstance().GamePanelGameObject.SetActive(false);
            ResourceCache.getInstance().BackgroundNodeGameObject.SetActive(false);
            ResourceCache.getInstance().SkyPanelGameObject.SetActive(true);
			
			
            
			PlayerMainScenePos = PlayerCache.getInstance().Player.GameObject.transform.localPosition;
			
			
			
            GamePause();
            GlobalClass = ResourceCache.getInstance().GlobalObject.GetComponent<Global>();
            PlayerCache.getInstance().Player.GameObject.SetActive(true);
            PlayerResume();
            PlayerCache.getInstance().Player.GameObject.transform.localPosition = new Vector3(PlayerMainScenePos.x, 0, -2);
            Vector3 vec = new Vector3(Camera.main.transform.localPosition.x, 0, 0);
            ResourceCache.getInstance().SkyPanelGameObject.transform.FindChild("sky_bg").gameObject.transform.localPosition = vec;
            vec.z = -1;
            vec.x = vec.x - 480;
            ResourceCache.getInstance().SkyRoadGameObject.transform.localPosition = vec;
            vec.z = -2;
            ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition = vec;

            GlobalClass.StartSkyGameThread();
 			Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, 0, 0);
        }

        /*
         * 主场景
         */
        public static void toMainScene()
        {
			CameraMove.MoveScale = Constant.NO_SKILL_SPEED_SCALE;
			
			if(PlayerCache.getInstance().Player.InSkillJTC){
				CameraMove.MoveScale = PlayerCache.getInstance().Player.JTCCameraScale;
			}
			
            DecYeZiManager.getInstance().ShowGameStyle();
            ResourceCache.getInstance().GamePanelGameObject.SetActive(true);
            ResourceCache.getInstance().BackgroundNodeGameObject.SetActive(true);
            ResourceCache.getInstance().SkyPanelGameObject.SetActive(false);
            SkyManager.getInstance().clearAll();
            GlobalClass = ResourceCache.getInstance().GlobalObject.GetComponent<Global>();
            GlobalClass.StopSkyGameThread();
            PlayerCache.getInstance().Player.GameObject.transform.localPosition = PlayerMainScenePos;
            PlayerCache.getInstance().PlayerRigid.velocity = new Vector3(0, 0, 0);
        }
        /*
		 * 荣誉记录
		 */
		public static void HonourInner(string index){
			if (!Share.flag)
            {
                Share.flag = true;
                Share.mtime = Time.time;

                ReadWriteData.HonourInfo[index] = "1";
				UIDisplay.Instance.mHonourLabel.text =  Share.HonourTitle[int.Parse(index.Substring(6))];				
                Share.mMoney += Share.HonourValue[int.Parse(index.Substring(6))];
            }
            else
            {
               HonourIndex.Add(int.Parse(index.Substring(6)));
                ReadWriteData.HonourInfo[index] = "1";
				Share.mMoney += Share.HonourValue[int.Parse(index.Substring(6))];
            }
		}

        /*
         * 添加中排行榜
         */
        public static void UpdateRank()
        {
            if (ReadWriteData.RankInfo.Count == 0)
            {
                RankInformation mRankInformation = new RankInformation();
                mRankInformation.killArmyNum = Share.mKillNumber;
                mRankInformation.score = Share.mScore;
                ReadWriteData.RankInfo.Add(mRankInformation);
            }
            else
            {
                for (int i = 0; i < ReadWriteData.RankInfo.Count; i++)
                {
                    if (Share.mScore > ReadWriteData.RankInfo[i].score)
                    {
                        RankInformation mRankInformation = new RankInformation();
                        mRankInformation.killArmyNum = Share.mKillNumber;
                        mRankInformation.score = Share.mScore;
                        ReadWriteData.RankInfo.Insert(i, mRankInformation);
                        break;
                    }
                    if (i == ReadWriteData.RankInfo.Count - 1)
                    {

                        RankInformation mRankInformation = new RankInformation();
                        mRankInformation.killArmyNum = Share.mKillNumber;
                        mRankInformation.score = Share.mScore;
                        ReadWriteData.RankInfo.Add(mRankInformation);
                        break;
                    }
                }
            }

            if (ReadWriteData.RankInfo.Count > 10)
            {
                ReadWriteData.RankInfo.RemoveRange(10, ReadWriteData.RankInfo.Count - 10);
            }
            ReadWriteData.WriteFile();
        }

        //检查角色是否解锁
        public static string OnCheckRole(string strName)
        {
            string strCheck;
            if (!ReadWriteData.RoleInfo.ContainsKey(strName))
            {
                ReadWriteData.RoleInfo.Add(strName, "0");
                strCheck = "0";
                ReadWriteData.WriteFile(strName);
            }
            else
            {
                strCheck = ReadWriteData.RoleInfo[strName];
            }
            return strCheck;
        }

        //检查荣誉是否解锁
        public static string OnCheckHonour(string strName)
        {
            string strCheck;
            if (!ReadWriteData.HonourInfo.ContainsKey(strName))
            {
                ReadWriteData.HonourInfo.Add(strName, "0");
                strCheck = "0";
                ReadWriteData.WriteFile(strName);
            }
            else
            {
                strCheck = ReadWriteData.HonourInfo[strName];
            }
            return strCheck;
        }
        internal static MidBg createMidBg(int sceneId, Vector3 vector)
        {
            GameObject game = null;
            Vector3 sizes= new Vector3();
            switch (sceneId)
            {
					//guide scene,common scene
					case -1:
					case 0:
                    	game = UnityEngine.Object.Instantiate(ResourceCache.getInstance().MidBgPrefabs[UnityEngine.Random.Range(0, 4)]) as GameObject;
                    	game.transform.localPosition = vector;
	                    int[] size = getMidBgSize(sceneId);
	                    sizes = new Vector3(size[0], size[1], 0);
	                    game.transform.localScale = sizes;
                    	break;
                case 1:
                    game = UnityEngine.Object.Instantiate(ResourceCache.getInstance().Scene2MidBgPrefab) as GameObject;
                    game.transform.localPosition = vector;
                    size = getMidBgSize(sceneId);
                    sizes = new Vector3(size[0], size[1], 0);
                    game.transform.localScale = sizes;
                    break;
                case 2:
                    game = UnityEngine.Object.Instantiate(ResourceCache.getInstance().Scene3MidBgPrefab) as GameObject;
                    game.transform.localPosition = vector;
                    size = getMidBgSize(sceneId);
                    sizes = new Vector3(size[0], size[1], 0);
                    game.transform.localScale = sizes;
                   break;
            }
            MidBg midBg = new MidBg(GameServer.sceneId, game);
            addGameObject(MidBgManager.getInstance().MidBgParentGameObject, midBg.GameObject, vector, new Vector3(1, 1, 1));
            game.transform.localScale = sizes;
            return midBg;
        }
        public static Road createSkyRoad()
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(ResourceCache.getInstance().SkyRoadPreFab) as GameObject;
            return new Road(Constant.scene_sky, gameObject);
        }
        public static void AddMoney(int money)
        {
            ReadWriteData.RoleInfo["Money"] = (int.Parse(ReadWriteData.RoleInfo["Money"]) + money).ToString();
            if (UpdateScene.Instance != null)
            {
                UpdateScene.Instance.mMoney.text = ReadWriteData.RoleInfo["Money"];
            }
        }

        //call point
        public static void DianXin(string ID)
        {
#if UNITY_ANDROID
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("purchaseByAction", ID);
                    }
                }
            }
            catch (System.Exception)
            {
            }
#endif
        }

        public static void useItem(int itemId, int num, int price)
        {
#if UNITY_ANDROID
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("use", itemId,num,price);
                    }
                }
            }
            catch (Exception)
            {
            }
#endif
        }
        public static void buyItem(int itemId, int num, int price)
        {
#if UNITY_ANDROID
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("buy", itemId, num, price);
                    }
                }
            }
            catch (Exception)
            {
            }
#endif
        }

        public static void HotPoint()
        {
#if UNITY_ANDROID
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("OpenGG");
                    }
                }
            }
            catch (Exception)
            {
            }
#endif
        }
    }
}
