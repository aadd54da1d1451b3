/*
 * Reacts to player-enemy collisions raised by PlayerMove and cleans up the shatter effect each
 * frame. Start subscribes handleColEnemy to the static event and OnDestroy removes it, so the
 * handler lives only as long as this component. Enemies of the three attack types are killed, end
 * the JZZ skill, use up a resurrection or kill the player, while every other type is killed by the
 * player. Death counters are stored as strings in ReadWriteData.RoleInfo and compared with
 * milestones to unlock honours.
 */
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.service;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.com.sellelio.pk.scene
{
    class CollisionAction : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            PlayerMove.handleColEnemyEvent += new PlayerMove.handleColEnemy(handleColEnemy);
        }
        void OnDestroy()
        {
            // Removing a newly built delegate works because delegates compare equal by target and
            // method, so this matches the one added in Start.
            PlayerMove.handleColEnemyEvent -= new PlayerMove.handleColEnemy(handleColEnemy);
        }
        // Update is called once per frame
        void Update()
        {
            // While the shatter object is shown and HunDunStatic is 2, the screen effect is
            // stopped once its time reaches 0.3.
            if (ResourceCache.getInstance().PoSuiObject.activeSelf && PlayerCache.getInstance().HunDunStatic == 2)
            {
                if (ResourceCache.getInstance().ScreenEffect.time >= 0.3f)
                {
                    ResourceCache.getInstance().ScreenEffect.Stop();
                }
            }
            // Reaching frame posui_00006 ends the shatter animation, so the sprite is reset to its
            // first frame for the next use and the object is hidden; if HunDunStatic was 2, the
            // JZZ effect is removed from the player and the state is cleared to 0.
            if (ResourceCache.getInstance().PoSuiSprite.spriteName == "posui_00006")
            {
                ResourceCache.getInstance().PoSuiSprite.spriteName = "posui_00001";
                ResourceCache.getInstance().PoSuiObject.SetActive(false);
                if (PlayerCache.getInstance().HunDunStatic == 2)
                {
                    SkillManager.Instance().SetEffectsOnPlayer(false, Constant.Skill_JZZ_ID);
                    PlayerCache.getInstance().HunDunStatic = 0;
                }
            }
        }
        private void handleColEnemy(Enemy enemy)
        {
            // Treats every Type from Enemy_AattA to Enemy_AattC inclusive as an attacking enemy.
            if (enemy.Type >= EnemyConstant.Enemy_AattA && enemy.Type <= EnemyConstant.Enemy_AattC)
            {
                // Checks run in priority order: JTC kills the enemy, JZZ absorbs the hit by ending
                // the skill, and only otherwise, outside invincibility and guidance, does the hit
                // harm the player.
                if (PlayerCache.getInstance().Player.InSkillJTC)
                {
                    EnemyManager.getInstance().KillTheEnemy(enemy);
                }
                else if (PlayerCache.getInstance().Player.InSkillJZZ)
                {
                    SkillManager.Instance().EndSkillJZZ();
                }
                else if (!PlayerCache.getInstance().Player.Invincible && !Share.isGuidance)
                {
                    // A pending resurrection is used up instead of dying; for example, a hit at
                    // Time.time 42 clears the flag and sets InvincibleTime to 52.
                    if (Share.isResurgence)
                    {
                        Share.isResurgence = false;
                        PlayerCache.getInstance().Player.ResurgenceByOneself.SetActive(true);
                        PlayerCache.getInstance().Player.InvincibleTime = Time.time + 10;
                        PlayerCache.getInstance().Player.Invincible = true;
                    }
                    else
                    {
                        // During a sky scene switch the hit is ignored, so neither the death nor
                        // any counter is recorded.
                        if (SkyManager.getInstance().SceneSwitchState) return;
                        PlayerCache.getInstance().Player.IsDead = true;
                        SoundsManager.getInstance().PlayRoleDieSound();
                        OnBeKillHandler(enemy);
                        ResourceCache.getInstance().RedScreen.SetActive(true);
                        // The prompt is scheduled by method name 0.75 seconds later, so
                        // ShowResurgenceProp must keep its name.
                        Invoke("ShowResurgenceProp", 0.75f);
                        GameServer.GamePause();
                    }
                }
            }
            else
            {
                // Non-attack enemies die on contact, and the first such kill outside guidance
                // unlocks Honour0, which is granted only while its stored value is "0".
                SoundsManager.getInstance().PlayRoleAttackSound();
                EnemyManager.getInstance().KillTheEnemy(enemy);
                if (!Share.isGuidance && GameServer.OnCheckHonour("Honour0") == "0")
                {
                    GameServer.HonourInner("Honour0");
                }
            }
        }

        private void ShowResurgenceProp()
        {
            UIDisplay.Instance.ResurgenceProp();
        }

        /// <summary>
        /// Updates the total death count and the count for the enemy's type, granting an honour at
        /// each milestone it reaches.
        /// </summary>
        private void OnBeKillHandler(Enemy enemy)
        {
            int deathCount;

            // The stored count is read as a string, incremented and written back; int.Parse throws
            // if the stored value is not a number.
            deathCount = int.Parse(GameServer.OnCheckRole("BeKillByAll")) + 1;
            ReadWriteData.RoleInfo["BeKillByAll"] = deathCount.ToString();

            // Milestones fire only on exact equality: with 249 stored, the next death makes 250
            // and unlocks Honour20, and each honour is skipped if it is already unlocked.
            switch (deathCount)
            {
                case 250:
                    if (GameServer.OnCheckHonour("Honour20") == "0")
                    {
                        GameServer.HonourInner("Honour20");
                    }
                    break;
                case 500:
                    if (GameServer.OnCheckHonour("Honour24") == "0")
                    {
                        GameServer.HonourInner("Honour24");
                    }
                    break;
                case 1000:
                    if (GameServer.OnCheckHonour("Honour25") == "0")
                    {
                        GameServer.HonourInner("Honour25");
                    }
                    break;
                default:
                    break;
            }

            // Each attack type keeps its own counter; the first death by that type grants one
            // honour and the 50th grants another, for example Honour5 and then Honour11 for AattB.
            switch (enemy.Type)
            {
                case EnemyConstant.Enemy_AattA:
                    deathCount = int.Parse(GameServer.OnCheckRole("BeKillByEnemy_AattA")) + 1;
                    ReadWriteData.RoleInfo["BeKillByEnemy_AattA"] = deathCount.ToString();
                    if (GameServer.OnCheckHonour("Honour7") == "0")
                    {
                        GameServer.HonourInner("Honour7");
                    }
                    if (deathCount == 50 && GameServer.OnCheckHonour("Honour13") == "0")
                    {
                        GameServer.HonourInner("Honour13");
                    }
                    break;
                case EnemyConstant.Enemy_AattB:
                    deathCount = int.Parse(GameServer.OnCheckRole("BeKillByEnemy_AattB")) + 1;
                    ReadWriteData.RoleInfo["BeKillByEnemy_AattB"] = deathCount.ToString();
                    if (GameServer.OnCheckHonour("Honour5") == "0")
                    {
                        GameServer.HonourInner("Honour5");
                    }
                    if (deathCount == 50 && GameServer.OnCheckHonour("Honour11") == "0")
                    {
                        GameServer.HonourInner("Honour11");
                    }
                    break;
                case EnemyConstant.Enemy_AattC:
                    deathCount = int.Parse(GameServer.OnCheckRole("BeKillByEnemy_AattC")) + 1;
                    ReadWriteData.RoleInfo["BeKillByEnemy_AattC"] = deathCount.ToString();
                    if (GameServer.OnCheckHonour("Honour2") == "0")
                    {
                        GameServer.HonourInner("Honour2");
                    }
                    if (deathCount == 50 && GameServer.OnCheckHonour("Honour10") == "0")
                    {
                        GameServer.HonourInner("Honour10");
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
