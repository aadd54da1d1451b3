/*
 * Loads the player, road, sky road, middle background and leaf prefabs once, on the first
 * getInstance call. It then finds the panel and the overlay objects beside it by their Constant
 * names and instantiates four view prefabs under the panel. After that it serves as a shared store
 * that other classes read and set. It holds the scene objects, the item map from object names to
 * enemies and buildings, and the spawn counters.
 */
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.service;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.cache
{
    /// <summary>
    /// Holds the loaded prefabs, the scene objects found by their Constant names, the items by
    /// name, and the spawn counters of the level threads.
    /// </summary>
    class ResourceCache
    {
        private static ResourceCache instance = null;

        /// <summary>
        /// The instance is stored before init runs, so scripts that wake up while init builds the
        /// game panel get this same cache.
        /// </summary>
        public static ResourceCache getInstance()
        {
            if (instance == null)
            {
                instance = new ResourceCache();
                // If init throws, for example when the panel is not in the scene, instance is
                // already set, so a later call returns the partly filled cache without running
                // init again.
                instance.init();
            }
            return instance;
        }

        private void init()
        {
            PrefabPlayer = Resources.Load(Constant.PREFAB_PLAYER_PATH) as GameObject;
            // The scene number is appended to the road path, so the three road prefabs come from
            // paths ending in 1, 2 and 3.
            Scene1RoadPreFab = Resources.Load(Constant.PREFAB_ROAD_PATH + 1) as GameObject;
            Scene2RoadPreFab = Resources.Load(Constant.PREFAB_ROAD_PATH + 2) as GameObject;
            Scene3RoadPreFab = Resources.Load(Constant.PREFAB_ROAD_PATH + 3) as GameObject;
            SkyRoadPreFab = Resources.Load(Constant.PREFAB_SKY_ROAD_PATH) as GameObject;
            // The index is appended as a number, so slots 0 to 3 load the paths ending in 0, 1, 2
            // and 3. The array's length of four sets how many are loaded.
            for (int i = 0; i < MidBgPrefabs.Length; i++)
            {
                MidBgPrefabs[i] = Resources.Load(Constant.PREFAB_MIDBG_PATH + i) as GameObject;
            }
            Scene2MidBgPrefab = Resources.Load(Constant.PREFAB_SCENE2_MIDBG_PATH) as GameObject;
            Scene3MidBgPrefab = Resources.Load(Constant.PREFAB_SCENE3_MIDBG_PATH) as GameObject;
            YeziPrefab = Resources.Load(Constant.PREFAB_YEZI_PATH) as GameObject;

            //场景中的界面层都在Panel旁边, but the dimming layer is in Panel: hiding the panel hides it
            PanelObject = GameObject.Find(Constant.OBJECT_PANEL_NAME);
            // GameObject.Find only finds an active object, so the panel must be active here; if it
            // is not found, PanelObject is null and this line throws.
            Transform root = PanelObject.transform.parent;
            mTransparentScene = PanelObject.transform.FindChild(Constant.OBJECT_TRANSPARENT_SCENE_NAME).gameObject;
            // FindChild searches only direct children, so each overlay must sit directly under the
            // panel's parent; a missing one makes the .gameObject access throw.
            IsExitGame = root.FindChild(Constant.OBJECT_IS_EXIT_GAME_NAME).gameObject;
            BackScreen = root.FindChild(Constant.OBJECT_BACK_SCREEN_NAME).gameObject;
            BackSkip = root.FindChild(Constant.OBJECT_BACK_SKIP_NAME).gameObject;
            RedScreen = root.FindChild(Constant.OBJECT_RED_SCREEN_NAME).gameObject;
            FullScreenAttack = root.FindChild(Constant.OBJECT_FULL_SCREEN_ATTACK_NAME).gameObject;
            PoSuiObject = root.FindChild(Constant.OBJECT_POSUI_NAME).gameObject;
            // Both components come from the shatter object; either is null if that object does not
            // carry it.
            PoSuiSprite = PoSuiObject.GetComponent<UISprite>();
            PoSuiAnimation = PoSuiObject.GetComponent<UISpriteAnimation>();
            ScreenEffect = root.FindChild(Constant.OBJECT_SCREEN_EFFECT_NAME).GetComponent<ParticleSystem>();
            YanChenObject = root.FindChild(Constant.OBJECT_YANCHEN_NAME).gameObject;
            ShunYiObject = root.FindChild(Constant.OBJECT_SHUNYI_NAME).gameObject;
            YeziManagerObject = root.FindChild(Constant.OBJECT_YEZI_MANAGER_NAME).gameObject;
            // DecYeZiManager.getInstance returns this property, so it yields null to any caller
            // reached before this line runs.
            YeziManagerClass = YeziManagerObject.GetComponent<DecYeZiManager>();

            //游戏层
            GamePanelObject = addPanelView(Constant.PREFAB_GAME_PANEL_PATH, Constant.OBJECT_GAME_PANEL_NAME);
            // Each added view keeps the Constant name given here, so later lookups by that name
            // find it instead of a default clone name.
            addPanelView(Constant.PREFAB_BACKGROUND_PATH, Constant.OBJECT_BACKGROUND_NAME);
            addPanelView(Constant.PREFAB_FRONTDEC_PATH, Constant.OBJECT_FRONTDEC_NAME);
            addPanelView(Constant.PREFAB_UIDISPLAY_PATH, Constant.OBJECT_UIDISPLAY_NAME);
        }

        /// <summary>
        /// Instantiates the prefab at path and renames it. GameServer.addGameObject then attaches
        /// it under PanelObject at the origin with unit scale. PanelObject must already be set,
        /// which init does before its first call.
        /// </summary>
        private GameObject addPanelView(string path, string name)
        {
            GameObject go = Object.Instantiate(Resources.Load(path)) as GameObject;
            go.name = name;
            GameServer.addGameObject(PanelObject, go, Vector3.zero, Vector3.one);
            return go;
        }

        //prefab
        public GameObject PrefabPlayer { get; set; }
        public GameObject Scene1RoadPreFab { get; set; }
        public GameObject Scene2RoadPreFab { get; set; }
        public GameObject Scene3RoadPreFab { get; set; }
        public GameObject SkyRoadPreFab { get; set; }
        /// <summary>
        /// Four slots, one per middle background prefab, filled by init.
        /// </summary>
        private GameObject[] midBgPrefabs = new GameObject[4];
        public GameObject[] MidBgPrefabs
        {
            get { return midBgPrefabs; }
            set { midBgPrefabs = value; }
        }
        public GameObject Scene2MidBgPrefab { get; set; }
        public GameObject Scene3MidBgPrefab { get; set; }
        public GameObject YeziPrefab { get; set; }

        //scene object
        public GameObject PanelObject { get; set; }
        public GameObject GamePanelObject { get; set; }
        /// <summary>
        /// GamePanelGameObject and the five properties below it are not set by init; they stay null
        /// until assigned through their setters.
        /// </summary>
        public GameObject GamePanelGameObject { get; set; }
        public GameObject BackgroundNodeGameObject { get; set; }
        public GameObject SkyPanelGameObject { get; set; }
        public GameObject SkyRoadGameObject { get; set; }
        /// <summary>
        /// SetEnemyPosition uses this as the parent of every enemy placed outside the main scene.
        /// </summary>
        public GameObject SkyEnemyGameObject { get; set; }
        public GameObject GlobalObject { get; set; }
        public GameObject mTransparentScene { get; set; }
        public GameObject IsExitGame { get; set; }
        public GameObject BackScreen { get; set; }
        public GameObject BackSkip { get; set; }
        public GameObject RedScreen { get; set; }
        public GameObject FullScreenAttack { get; set; }
        public GameObject PoSuiObject { get; set; }
        public UISprite PoSuiSprite { get; set; }
        public UISpriteAnimation PoSuiAnimation { get; set; }
        public ParticleSystem ScreenEffect { get; set; }
        public GameObject YanChenObject { get; set; }
        public GameObject ShunYiObject { get; set; }
        public GameObject YeziManagerObject { get; set; }
        public DecYeZiManager YeziManagerClass { get; set; }

        /// <summary>
        /// Enemies and buildings by their object names, which PlayerMove reads back from a
        /// collider.
        /// </summary>
        private Dictionary<string, object> itemMap = new Dictionary<string, object>();
        /// <summary>
        /// The guide clear methods remove names with Remove, which returns false without error when
        /// a name was never added.
        /// </summary>
        public Dictionary<string, object> ItemMap
        {
            get { return itemMap; }
            set { itemMap = value; }
        }

        //刷怪进度: 地图类型, 配置序号与循环偏移
        public int GameMapType { get; set; }
        public int SkyMapType { get; set; }
        public int BuildConfigID { get; set; }
        public int EnemyConfigID { get; set; }
        public int BuildOutLength { get; set; }
        public int EnemyOutLength { get; set; }
        public int SkyEnemyConfigID { get; set; }
        public int SkyRoadConfigID { get; set; }
    }
}
