/*
 * Shared game constants: scene object names, prefab paths, start positions and collider sizes,
 * speeds, skill and scene ids, and the string keys for data and tags. Nearly everything is a
 * compile-time const. The Vector3 fields and SkillSpeedScale are static and writable, so a change
 * made by any caller is seen by every later reader.
 */
using Assets.scripts.com.sellelio.pk.core;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.constant
{
    class Constant
    {
        /// <summary>
        /// These are static fields rather than const because Vector3 cannot be const. Reading one
        /// gives a struct copy, but assigning the field itself changes it for all code.
        /// </summary>
        public static Vector3 ROAD_0_POSITION = new Vector3(-450, -256, 0);
        public static Vector3 PLAYER_POSITION = new Vector3(-200, 0, -2);

        /// <summary>
        /// One_Down and Two_Down share the position (0,240,0) and differ only in width, 400 against
        /// 600. The 0.1 height makes each a thin horizontal plate. Two_Up sits 300 higher, at y
        /// 540.
        /// </summary>
        public static Vector3 One_Down_Collider_Pos = new Vector3(0, 240, 0);
        public static Vector3 One_Down_Collider_Size = new Vector3(400, 0.1f, 50);

        public static Vector3 Two_Down_Collider_Pos = new Vector3(0, 240, 0);
        public static Vector3 Two_Down_Collider_Size = new Vector3(600, 0.1f, 50);

        public static Vector3 Two_Up_Collider_Pos = new Vector3(0, 540, 0);
        public static Vector3 Two_Up_Collider_Size = new Vector3(500, 0.1f, 50);


        //string
        public const string OBJECT_GLOBAL_NAME = "global";
		public const string OBJECT_PANEL_NAME = "Panel";
        public const string OBJECT_ROOT_SHOWPANEL_NAME = "ShowPanel";
        public const string OBJECT_GAME_PANEL_NAME = "GamePanel";
        public const string OBJECT_PLAYER_NAME = "Player";
        public const string OBJECT_ROAD_NODE_NAME = "RoadNode";
        public const string OBJECT_ENEMY_NODE_NAME = "EnemyNode";
        public const string OBJECT_BUILDING_NODE_NAME = "BuildingNode";
        public const string OBJECT_BACKGROUND_NAME = "BackgroundNode";
        public const string OBJECT_FRONTDEC_NAME = "FrontDecNode";
        public const string OBJECT_UIDISPLAY_NAME = "UI_Display";
        public const string OBJECT_SKILL_BUTTON_NAME = "SkillNode";
        public const string OBJECT_GAME_BACKGROUND = "Game_Bg_Far";
        public const string MidBg = "MidBg"; //远景（山脉）

        //prefab
        public const string PREFAB_GAME_PANEL_PATH = "PreFab/Scene/GamePanel";
        public const string PREFAB_BACKGROUND_PATH = "PreFab/Scene/BackgroundNode";
        public const string PREFAB_FRONTDEC_PATH = "PreFab/Scene/FrontDecNode";
        public const string PREFAB_UIDISPLAY_PATH = "PreFab/UI/UI_Display";
        public const string PREFAB_SKILL_BUTTON_PATH = "PreFab/UI/SkillNode";
        public const string PREFAB_EFFECT_SKILL_JTC = "PreFab/Effect/RoleSkills/EffectSkillJTC";
        public const string PREFAB_EFFECT_SKILL_JZZ = "PreFab/Effect/RoleSkills/EffectSkillJZZ";
        public const string PREFAB_PLAYER_PATH = "PreFab/Player/Player";
        public const string PREFAB_ROAD_PATH = "PreFab/road/Road"; //+场景序号(1~3)
        public const string PREFAB_SKY_ROAD_PATH = "PreFab/road/SkyRoad";
        public const string PREFAB_MIDBG_PATH = "PreFab/MidBg/MidBg"; //+序号(0~3)
        public const string PREFAB_SCENE2_MIDBG_PATH = "PreFab/MidBg/Scene2MidBg";
        public const string PREFAB_SCENE3_MIDBG_PATH = "PreFab/MidBg/Scene3MidBg";
        public const string PREFAB_ENEMY_PATH = "PreFab/Enemy/Enemy"; //+敌人类型
        public const string PREFAB_BUILDING_PATH = "PreFab/Building/Building"; //+建筑类型
        public const string PREFAB_YEZI_PATH = "PreFab/Dec/Yezi";
        public const string PREFAB_ALERT_POINT_PATH = "PreFab/Effect/AlertPoint";
        /// <summary>
        /// The trailing slash lets a clip name be appended directly, e.g. SOUNDS_PATH +
        /// SoundsConstant.SOUND_ROLE_JUMP gives "Sounds/jump".
        /// </summary>
        public const string SOUNDS_PATH = "Sounds/";

        //scene object
        public const string OBJECT_TRANSPARENT_SCENE_NAME = "TransparentScene";
        public const string OBJECT_IS_EXIT_GAME_NAME = "IsExitGame";
        public const string OBJECT_BACK_SCREEN_NAME = "BackSceen";
        public const string OBJECT_BACK_SKIP_NAME = "BackSkip";
        public const string OBJECT_RED_SCREEN_NAME = "RedSceen";
        public const string OBJECT_FULL_SCREEN_ATTACK_NAME = "FullSceenAttack";
        public const string OBJECT_POSUI_NAME = "PoSui";
        public const string OBJECT_SCREEN_EFFECT_NAME = "ScreenEffect";
        public const string OBJECT_YANCHEN_NAME = "YanChen";
        public const string OBJECT_SHUNYI_NAME = "ShunYi";
        public const string OBJECT_YEZI_MANAGER_NAME = "YeziManager";
        public const string OBJECT_ALERT_ANCHOR_NAME = "AlertAnchor";

        //char
        public const char UNDER_LINE = '_';

        //time
        public const long JUMP_TIME = 500;

        //speed
        public const float RoadSpeed = 0.1f; //常速

        /// <summary>
        /// Private, so only this class can use it, and here it only feeds SKY_CAMERA_SPEED_SCALE.
        /// The public CameraSpeed holds the same 480 on its own.
        /// </summary>
        private const float CAMERA_SPEED_DEFAULT = 480f; //摄像机常速
        public const float NO_SKILL_SPEED_SCALE = 1.0f;
        /// <summary>
        /// Shared multiplier that starts at 1.0, meaning no skill. The setter stores any value,
        /// including zero or negatives, without checks.
        /// </summary>
        private static float skillSpeedScale = NO_SKILL_SPEED_SCALE;

        public static float SkillSpeedScale
        {
            get { return skillSpeedScale; }
            set { skillSpeedScale = value; }
        }

        public const float CameraSpeed = 480f; //摄像机常速

        /// <summary>
        /// Evaluated as float at compile time: 480 / 360 is about 1.3333334.
        /// </summary>
        public const float SKY_CAMERA_SPEED_SCALE = CAMERA_SPEED_DEFAULT / 360;

        //OBJECT_TYPE
        public const int OBJECT_TYPE_ENEMY = 1;
        /// <summary>
        /// Generic object type codes 1 and 2; EnemyConstant uses its own, larger codes for specific
        /// enemy and building kinds.
        /// </summary>
        public const int OBJECT_TYPE_BUILDING = 2;


        //skill type
        public const int Skill_OFF_ID = 0;
        public const int Skill_HYZ_ID = 1; //火焰枝
        public const int Skill_JTC_ID = 2; //狙击陈
        public const int Skill_JZZ_ID = 3; //捷崽崽
        public const int Skill_OFFUSE_ID = 4;

        //skill time
        public const float SkillPowerMaxValue = 60f;
    
        //when over, objects whether be destroy;
        public const bool Destroy_Objects_When_Over = false;


        //Distance
        public const int DistanceProportion = 10;
        public const int DistanceScale = 1;
        public const int KillProportion = 50;
        public const int KillScale = 1;
        public const int RewardProportion = 80;
        public const int RewardBasic = 0;

        /// <summary>
        /// C# consts may refer to consts declared later. With CONFIG_LOOP_LENGTH at 18000 this is
        /// 72000, and LEVEL_15_MAX_LENGTH below is 90000.
        /// </summary>
        public const int LEVEL_12_MAX_LENGTH = CONFIG_LOOP_LENGTH * 4;

        public const int LEVEL_15_MAX_LENGTH = CONFIG_LOOP_LENGTH * 5;

        /// <summary>
        /// Both level lengths above are multiples of this, so changing it rescales them too.
        /// </summary>
        public const int CONFIG_LOOP_LENGTH = 18000;


        //Tag

        public const string Honour_0 = "Honour0";//菜鸟
        public const string Honour_1 = "Honour1";
        public const string Honour_2 = "Honour2";//良民
        public const string Honour_3 = "Honour3";

        public const string Honour_4 = "Honour4";//良好
        public const string Honour_5 = "Honour5";
        public const string Honour_6 = "Honour6";
        public const string Honour_7 = "Honour7";

        public const string Honour_8 = "Honour8";//优良
        public const string Honour_9 = "Honour9";
        public const string Honour_10 = "Honour10";
        public const string Honour_11 = "Honour11";

        public const string Honour_12 = "Honour12";//卫士
        public const string Honour_13 = "Honour13";
        public const string Honour_14 = "Honour14";
        public const string Honour_15 = "Honour15";

        public const string Honour_16 = "Honour16";//英雄
        public const string Honour_17 = "Honour17";
        public const string Honour_18 = "Honour18";
        public const string Honour_19 = "Honour19";

        public const string Honour_20 = "Honour20";//勇士
        public const string Honour_21 = "Honour21";
        public const string Honour_22 = "Honour22";
        public const string Honour_23 = "Honour23";

        public const string Honour_24 = "Honour24";//大师
        public const string Honour_25 = "Honour25";
        public const string Honour_26 = "Honour26";
        public const string Honour_27 = "Honour27";

        public const string Honour_28 = "Honour28";//天下无敌
        public const string Honour_29 = "Honour29";

        /// <summary>
        /// Keys are case-sensitive: RANK and Rank, and HONOUR and Honour, are distinct pairs with
        /// different string values.
        /// </summary>
        public const string DATA = "DATA";
        public const string FILEID = "FILEID";
        public const string RANK = "RANK";
        public const string ROLE = "ROLE";
        public const string Money = "Money";
        public const string DefaultRole = "DefaultRole";
        public const string UseSkill = "UseSkill";

        /// <summary>
        /// UseSkill_, RoleType_, Ability_, Skill_ and Prop_ follow the Honour pattern of base name
        /// plus index without underscore; Ability_2, for example, is "Ability2".
        /// </summary>
        public const string UseSkill_0 = "UseSkill0";
        public const string UseSkill_1 = "UseSkill1";
        public const string UseSkill_2 = "UseSkill2";

        public const string KillEnemyLayer2 = "KillEnemyLayer2"; //击中二层角色
        public const string KillEnemyLayer3 = "KillEnemyLayer3"; //击中三层角色
        public const string KillEnemyAll = "KillEnemyAll"; //击中全部角色

        public const string BeKillByEnemy_AattA = "BeKillByEnemy_AattA";
        public const string BeKillByEnemy_AattB = "BeKillByEnemy_AattB";
        public const string BeKillByEnemy_AattC = "BeKillByEnemy_AattC";
        public const string BeKillByAll = "BeKillByAll"; //被全部角色攻击攻击

        public const string RoleType = "RoleType";

        public const string RoleType_0 = "RoleType0";
        public const string RoleType_1 = "RoleType1";
        public const string RoleType_2 = "RoleType2";
        public const string RoleType_3 = "RoleType3";

        public const string Ability = "Ability";

        public const string Ability_0 = "Ability0";
        public const string Ability_1 = "Ability1";
        public const string Ability_2 = "Ability2";
        public const string Ability_3 = "Ability3";

        /// <summary>
        /// The string Skill_N keys are separate from the integer Skill_*_ID values above, and
        /// nothing here ties one to the other.
        /// </summary>
        public const string Skill = "Skill";

        public const string Skill_0 = "Skill0";
        public const string Skill_1 = "Skill1";
        public const string Skill_2 = "Skill2";
        public const string Skill_3 = "Skill3";

        public const string Prop = "Prop"; //道具

        public const string Prop_0 = "Prop0";
        public const string Prop_1 = "Prop1";
        public const string Prop_2 = "Prop2";

        public const string HONOUR = "HONOUR"; //称号数组
        public const string Rank = "Rank"; //广告数组
        public const string roleName = "roleName";
        public const string KillArmyNum = "KillArmyNum";
        public const string Distance = "Distance";
        public const string Score = "Score";
        public const string Honour = "Honour";

        /// <summary>
        /// This edge (-1000) is a separate value from MidBgConstant.left_Border (-600).
        /// </summary>
        public const float MID_BG_MOVE_LEFT_EDGE = -1000; //远景移动边界
        public const float MID_BG_MOVE_SPEED = 240f;

        public const string GuidanceOFF = "GuidanceOFF";

        /// <summary>
        /// main_scene and sky_scene start at 1, while the scene_ indices below start at 0. Road
        /// compares its type against scene_sky (3).
        /// </summary>
        public const int main_scene = 1;
        public const int sky_scene = 2;

        public const int scene_1 = 0;
        public const int scene_2 = 1;
        public const int scene_3 = 2;
        public const int scene_sky = 3;
    }
}
