/*
 * Sound clip names, each a bare name with no folder or extension, plus a state key and a duration
 * used for sound handling.
 */
namespace Assets.scripts.com.sellelio.pk.constant
{
    public class SoundsConstant
    {
        /// <summary>
        /// The key string is used exactly as written; renaming it would leave any value saved under
        /// the old key unread.
        /// </summary>
        public const string SOUND_STATE_KEY = "xxXK_Sounds_State"; //对应存储路径
        /// <summary>
        /// A float of 1. AudioNode records Time.time at creation, so a sound created at 12.5
        /// reaches this age at 13.5.
        /// </summary>
        public const float SOUND_DESTROY_DURATION = 1;

        /// <summary>
        /// Clip names only. Prefixing Constant.SOUNDS_PATH gives the full name, e.g. "Sounds/bgm1".
        /// </summary>
        public const string SOUND_MENU_BG = "bgm1"; //背景音乐
        public const string SOUND_GAME_BG = "bgm2"; //游戏背景
        public const string SOUND_ROLE_JUMP = "jump"; //人物跳跃
        public const string SOUND_SKILL_JTC = "rush"; //角色技能（小狙击猪）
        public const string SOUND_ROLE_KILL = "attack"; //人物击中
        public const string SOUND_ENEMY_DIE_A = "dead1"; //敌人死亡_a
        public const string SOUND_ENEMY_DIE_B = "dead2"; //敌人死亡_b
        public const string SOUND_SKILL_HYZ = "chop"; //角色技能（火焰招）
        public const string SOUND_SKILL_JZZ_END = "brake"; //角色技能结束（撩狙猪）
        public const string SOUND_BUTTON_CLICK = "button"; //按钮点击
        public const string SOUND_GAME_OVER = "over"; //游戏结束
        public const string SOUND_SCORE_ADD = "count"; //累计分数
        public const string SOUND_ROLE_SWALLOW = "swallow"; //角色吞噬（吞部队）

        public const string SOUND_SCENE_SWITCH = "qiehuan"; //场景切换


        public const string SOUND_XU_QI = "xuqi"; //角色蓄力

        public const string SOUND_ROLE_FUHUO = "fuhuo"; //角色复活


        public const string SOUND_ROLE_LANDON = "landonsurface"; //角色落地

        public const string SOUND_ROLE_THROUGH = "jumpthrough"; //角色穿透

        public const string SOUND_SCREEN_BREAK = "screenBreak"; //屏幕崩碎
        public const string SOUND_ENEMY_DIE_C = "dead3"; //敌人死亡_C
        public const string SOUND_PLAYER_DIE = "roleDie"; //角色死亡
        public const string SOUND_FEI_BIAO = "feibiao"; //飞镖
        public const string SOUND_DEDUCT_GOLD = "gold"; //扣除金币
    }
}
