/*
 * Carries out the three skills on the shared player from PlayerCache. Each skill spends or resets
 * skill power, switches effect objects and sounds, and records the use for honours. JTC and JZZ
 * run as start/end pairs: UseSkillJTC only records an end time, and the caller then calls
 * EndSkillJTC, which restores the camera speed and resumes the power growth that the rush paused.
 * EndSkillJZZ empties the power and plays the shatter. Effect objects are made from prefabs on
 * first use and kept in a table by skill id.
 */
using System.Collections;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.manager
{
    /// <summary>
    /// The three skills: HYZ (20 power) clears the screen, JTC (40) rushes the camera, JZZ (fires
    /// by itself at 60) shields the player until an attacker breaks it. Each use is counted in
    /// UseSkill0..2 for the honours.
    /// </summary>
    class SkillManager
    {
        private const float HYZ_POWER = 20f;
        private const float JTC_POWER = 40f;
        private const float JTC_TIME = 5f;
        private const float FULL_SCREEN_ATTACK_TIME = 1f;
        private const float KILL_AREA = 960f;

        private static SkillManager self = null;

        public static SkillManager Instance()
        {
            if (self == null)
            {
                self = new SkillManager();
            }
            return self;
        }

        private Hashtable effects = new Hashtable();

        private Player player
        {
            get { return PlayerCache.getInstance().Player; }
        }

        //火焰斩
        public void UseSkillHYZ()
        {
            // Unlike JTC this is not clamped, so the caller has to check the power first: at 15 it
            // would drop to -5.
            player.SkillPowerValue -= HYZ_POWER;
            SoundsManager.getInstance().PlaySkillHYZSound();
            ResourceCache.getInstance().FullScreenAttack.SetActive(true);
            player.FullScreenAttackTime = Time.time + FULL_SCREEN_ATTACK_TIME;
            KillEnemyInArea(KILL_AREA);
            CountSkillUse(0, Constant.Honour_1, Constant.Honour_16);
        }

        //神行: 摄像机加速, 攻击型敌人也能被击杀
        public void UseSkillJTC()
        {
            player.InSkillJTC = true;
            // Clamped to 0..SkillPowerMaxValue: with 30 power, 30 - 40 = -10 becomes 0.
            player.SkillPowerValue = Mathf.Clamp(player.SkillPowerValue - JTC_POWER, 0, Constant.SkillPowerMaxValue);
            player.EndSkillJTCTime = Time.time + JTC_TIME;
            CameraMove.MoveScale = player.JTCCameraScale;
            player.Update_JTC.SetActive(true);
            SetEffectsOnPlayer(true, Constant.Skill_JTC_ID);
            SoundsManager.getInstance().PlayRoleJTCSound();
            // Growth stays off for the whole rush and comes back only in EndSkillJTC.
            PauseSkillIncrease();
            SkillButtonManager.Instance().SetPowerValueDisplay(player.SkillPowerValue);
            CountSkillUse(1, Constant.Honour_3, Constant.Honour_19);
        }

        public void EndSkillJTC()
        {
            player.InSkillJTC = false;
            // Returns to the sky speed or the normal speed according to the current scene, not to
            // whatever scale was set before the rush.
            CameraMove.MoveScale = GameServer.InSkyScene ? Constant.SKY_CAMERA_SPEED_SCALE : Constant.NO_SKILL_SPEED_SCALE;
            player.Update_JTC.SetActive(false);
            SetEffectsOnPlayer(false, Constant.Skill_JTC_ID);
            SoundsManager.getInstance().StopRoleJTCSound();
            ResumeSkillIncrease();
        }

        //混沌罩: 能量满时自动开启
        public void UseSkillJZZ()
        {
            player.InSkillJZZ = true;
            SetEffectsOnPlayer(true, Constant.Skill_JZZ_ID);
            SoundsManager.getInstance().PlayRoleXuqiSound();
            CountSkillUse(2, Constant.Honour_6, Constant.Honour_23);
        }

        /// <summary>
        /// Breaks the shield: brake sound and the screen shatter; CollisionAction hides the effect
        /// when the shatter is over.
        /// </summary>
        public void EndSkillJZZ()
        {
            player.InSkillJZZ = false;
            // The shield always ends with the bar empty, whatever power was left.
            player.SkillPowerValue = 0;
            SoundsManager.getInstance().PlayJZZEndSound();
            PlayerCache.getInstance().HunDunStatic = 2;
            ResourceCache.getInstance().PoSuiObject.SetActive(true);
            ResourceCache.getInstance().PoSuiAnimation.Reset();
            ResourceCache.getInstance().PoSuiAnimation.enabled = true;
            ResourceCache.getInstance().ScreenEffect.Play();
        }

        /// <summary>
        /// Kills every living enemy on screen within range of the camera.
        /// </summary>
        public void KillEnemyInArea(float range)
        {
            foreach (Enemy enemy in EnemyManager.getInstance().EnemyQueue)
            {
                // An enemy counts when its x lies within range of the camera's x. With range 960
                // and the camera at 100, an enemy at 1000 is 900 away and is killed, while one at
                // 1100 is 1000 away and is spared.
                if (enemy.GameObject.activeInHierarchy && Mathf.Abs(enemy.getLocalPosition().x - Camera.main.transform.localPosition.x) < range)
                {
                    EnemyManager.getInstance().KillTheEnemy(enemy);
                }
            }
        }

        /// <summary>
        /// Shows or hides a skill's effect view on the player (JTC and JZZ have one).
        /// </summary>
        public void SetEffectsOnPlayer(bool show, int skillId)
        {
            // The table gives null for an id not yet seen. The first call for an id then loads its
            // prefab, puts the instance under the player and caches it. Any id other than JTC
            // loads the JZZ prefab. A first call with show false still creates the object and then
            // hides it.
            GameObject effect = (GameObject)effects[skillId];
            if (effect == null)
            {
                string path = skillId == Constant.Skill_JTC_ID ? Constant.PREFAB_EFFECT_SKILL_JTC : Constant.PREFAB_EFFECT_SKILL_JZZ;
                effect = Object.Instantiate(Resources.Load(path)) as GameObject;
                GameServer.addGameObject(player.GameObject, effect, Vector3.zero, Vector3.one);
                effects[skillId] = effect;
            }
            effect.SetActive(show);
        }

        public void ReStartSkillPower()
        {
            player.SkillPowerValue = 0;
            ResumeSkillIncrease();
        }

        public void PauseSkillIncrease()
        {
            // When no SkillPower instance exists, pausing and resuming do nothing.
            if (SkillPower.Instance() != null)
            {
                SkillPower.Instance().CanAddPower = false;
            }
        }

        public void ResumeSkillIncrease()
        {
            if (SkillPower.Instance() != null)
            {
                SkillPower.Instance().CanAddPower = true;
                SkillPower.Instance().PowerUpTime = Time.time;
            }
        }

        public void StopSkillPower()
        {
            PauseSkillIncrease();
        }

        /// <summary>
        /// Adds one use to UseSkill0..2; the first use and the hundredth each earn an honour.
        /// </summary>
        private void CountSkillUse(int index, string firstHonour, string hundredthHonour)
        {
            // The stored count is a string; a value that is not an integer makes int.Parse throw
            // here. The new count is written straight back into ReadWriteData.RoleInfo.
            int useCount = int.Parse(GameServer.OnCheckRole(Constant.UseSkill + index)) + 1;
            ReadWriteData.RoleInfo[Constant.UseSkill + index] = useCount.ToString();
            if (useCount >= 1 && GameServer.OnCheckHonour(firstHonour) == "0")
            {
                GameServer.HonourInner(firstHonour);
            }
            // A stored 99 becomes 100, so this use earns the hundredth honour if its flag still
            // reads "0"; later uses grant it only while the flag is "0".
            if (useCount >= 100 && GameServer.OnCheckHonour(hundredthHonour) == "0")
            {
                GameServer.HonourInner(hundredthHonour);
            }
        }
    }
}
