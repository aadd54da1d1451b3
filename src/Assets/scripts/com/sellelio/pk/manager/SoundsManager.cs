/*
 * Plays the game's music and sound effects through AudioSource components added to this object,
 * one per clip in AudioClipCache. Clips named bgm1, bgm2, over, rush, count and feibiao each get a
 * single node in audioNodeMusic that is started and stopped by name. Every other clip goes into a
 * per-name pool in audioNodeDiction. PlaySound moves a pooled node, or a newly made one when the
 * pool is empty, into audioNodeList, and checkSoundsState, run once a second from Start, moves
 * expired nodes back to their pools. The on/off setting lives in PlayerPrefs and is checked on
 * every play and stop request, and the methods in the game region are the named entry points the
 * rest of the game calls.
 */
using UnityEngine;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.cache;

namespace Assets.scripts.com.sellelio.pk.manager
{
    /// <summary>
    /// 声音管理类
    /// </summary>
    public class SoundsManager : MonoBehaviour
    {
        /// <summary>
        /// Set by PlayFeibiaoSound and cleared by StopFeiBiaoSound even when sound is off and
        /// nothing plays, so it tracks what the game asked for rather than what is audible.
        /// </summary>
        public bool isPlayFeiBiao = false;//是否播放飞镖音效
        private static SoundsManager self;//引用自身
        /// <summary>
        /// Keys are clip names; each list holds idle AudioSources ready for reuse, and one name can
        /// have several when the same effect overlaps itself.
        /// </summary>
        private Dictionary<string, List<AudioNode>> audioNodeDiction;//音效节点字典,管理Assets/Audio目录下指定音效
        /// <summary>
        /// Nodes handed out by PlaySound and not yet returned; among effects, SoundsOff and
        /// SoundsOn mute or unmute only these.
        /// </summary>
        private List<AudioNode> audioNodeList;//音效节点列表，存放已启用的音效
        private Dictionary<string, AudioNode> audioNodeMusic;//音乐节点字典,管理Assets/Audio目录下指定背景音乐
        /// <summary>
        /// Only read when a new AudioSource is created; Clamp01 keeps it in 0..1, so the default 1
        /// means full volume.
        /// </summary>
        private float SoundsValue = 1f;//音量大小

        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            // Keeps the first instance to wake; getInstance only looks up the "Camera" object when
            // this is still unset.
            self = this;

            // A first launch has no stored key, so sound starts enabled.
            if (!PlayerPrefs.HasKey("xxXK_Sounds_State"))
            {
                PlayerPrefs.SetInt("xxXK_Sounds_State", 1);
            }
        }

        /// <summary> 
        /// 获取游戏管理单例
        /// </summary> 
        /// <returns>manager实例</returns>
        public static SoundsManager getInstance()
        {
            if (self == null)
            {
                // Needs an active object named "Camera" carrying this component; otherwise Find
                // returns null and the GetComponent call throws.
                self = GameObject.Find("Camera").GetComponent("SoundsManager") as SoundsManager;
            }
            return self;
        }


        public bool IsSoundsOn
        {
            get
            {
                // Only the stored value 1 means on; 0 or any other value reads as off.
                return PlayerPrefs.GetInt("xxXK_Sounds_State") == 1 ? true : false;
            }
            set
            {
                // Written straight to PlayerPrefs, so the choice outlives the session and every
                // play request reads the stored value again.
                PlayerPrefs.SetInt("xxXK_Sounds_State", value ? 1 : 0);
            }
        }

        /// <summary>
        /// 初始化音乐管理类
        /// </summary>
        void Start()
        {
            // Must run first: SoundsOn, SoundsOff and PlaySound index the dictionaries it builds,
            // and both branches below look up "bgm1", so that clip has to be in the cache.
            initSoundsList();
            if (IsSoundsOn)
            {
                SoundsOn();
                PlayMenuBgSound();
            }
            else
            {
                SoundsOff();
            }

            // The first check runs at once and then every second for the life of this component.
            InvokeRepeating("checkSoundsState", 0, 1);
        }

        /// <summary>
        /// 检测音效状态，释放不使用的音乐和状态
        /// </summary>
        void checkSoundsState()
        {
            // Expired nodes are collected first and removed afterwards, because removing from
            // audioNodeList inside the index loop would shift the later items and skip one per
            // removal.
            List<AudioNode> removeList = new List<AudioNode>();
            for (int i = 0; i < audioNodeList.Count; i++)
            {
                // A node returns to its pool one second after CreateTime. An effect longer than
                // that can be handed out again while still audible, and replaying it cuts it off.
                // Example: a node with CreateTime 10.2 is recycled by the check at 12.0, not the
                // one at 11.0.
                if (Time.time - audioNodeList[i].CreateTime > SoundsConstant.SOUND_DESTROY_DURATION)
                {
                    // The node goes back to the pool keyed by its own Name, which is its clip's
                    // name.
                    audioNodeDiction[audioNodeList[i].Name].Add(audioNodeList[i]);
                    removeList.Add(audioNodeList[i]);
                }
            }
            for (int i = 0; i < removeList.Count; i++)
            {
                audioNodeList.Remove(removeList[i]);
            }
        }

        /// <summary>
        /// 初始化音乐列表
        /// </summary>
        void initSoundsList()
        {
            // Recreated on each call, so calling this again drops the old nodes from the
            // collections while their AudioSource components stay on the object.
            audioNodeList = new List<AudioNode>();
            audioNodeDiction = new Dictionary<string, List<AudioNode>>();
            audioNodeMusic = new Dictionary<string, AudioNode>();
            //遍历音效缓存
            foreach (AudioClip ac in AudioClipCache.Instance().AudioClipList.Values)
            {
                // One AudioSource per cached clip; with playOnAwake off it stays silent until
                // PlaySound starts it.
                AudioSource aud = this.gameObject.AddComponent<AudioSource>();
                aud.clip = ac;
                aud.playOnAwake = false;
                aud.volume = Mathf.Clamp01(SoundsValue);
                AudioNode node = new AudioNode(aud.clip.name, aud);

                #region 添加音效，包含背景音乐

                // Music names get one source each, looping except for "over", and Add throws if
                // the cache holds two clips with the same such name; any other name becomes a
                // pool, with duplicate names appended to the same list.
                switch (node.Name)
                {
                    case "bgm1":
                        node.Audio.loop = true;
                        audioNodeMusic.Add(node.Name, node);
                        break;
                    case "bgm2":
                        node.Audio.loop = true;
                        audioNodeMusic.Add(node.Name, node);
                        break;
                    case "over":
                        node.Audio.loop = false;
                        audioNodeMusic.Add(node.Name, node);
                        break;
                    case "rush":
                        node.Audio.loop = true;
                        audioNodeMusic.Add(node.Name, node);
                        break;
                    case "count":
                        node.Audio.loop = true;
                        audioNodeMusic.Add(node.Name, node);
                        break;
                    case "feibiao":
                        node.Audio.loop = true;
                        audioNodeMusic.Add(node.Name, node);
                        break;
                    default:
                        node.Audio.loop = false;
                        if (audioNodeDiction.ContainsKey(node.Name))
                        {
                            audioNodeDiction[node.Name].Add(node);
                        }
                        else
                        {
                            List<AudioNode> newNodes = new List<AudioNode>();
                            newNodes.Add(node);
                            audioNodeDiction.Add(node.Name, newNodes);
                        }
                        break;
                }

                #endregion
            }
        }

        /// <summary>
        /// 播放SoundsAssets目录下指定音效
        /// </summary>
        private void PlaySound(string soundName)
        {
            // With sound off, requests are dropped rather than queued, so when sound returns only
            // what SoundsOn and later calls start is heard.
            if (!IsSoundsOn)
            {
                return;
            }

            // Music nodes are reused in place: calling Play on one that is already playing
            // restarts it from the beginning.
            if (audioNodeMusic.ContainsKey(soundName))
            {
                audioNodeMusic[soundName].Audio.mute = false;
                audioNodeMusic[soundName].Audio.Play();
            }
            else
            {
                AudioNode ac;
                // soundName must be a key here; a name that is neither a music key nor a pool key
                // throws KeyNotFoundException.
                if (audioNodeDiction[soundName].Count > 0)
                {
                    // Takes the last idle node. Example: three "jump" calls within one check and
                    // one pooled node: the first reuses it, the next two each add a new
                    // AudioSource, and after recycling the pool holds three, so pools grow to the
                    // peak number of overlapping plays.
                    ac = audioNodeDiction[soundName][audioNodeDiction[soundName].Count - 1];
                    audioNodeDiction[soundName].Remove(ac);
                    audioNodeList.Add(ac);
                }
                else
                {
                    AudioSource aud = this.gameObject.AddComponent<AudioSource>();
                    // The clip is looked up by soundName, but the node is named after the clip,
                    // and that name picks the pool it returns to.
                    aud.clip = AudioClipCache.Instance().AudioClipList[soundName];
                    aud.playOnAwake = false;
                    aud.volume = Mathf.Clamp01(SoundsValue);
                    ac = new AudioNode(aud.clip.name, aud);
                    audioNodeList.Add(ac);
                }
                // Unmuting is needed because SoundsOff may have muted this node while it was
                // active.
                ac.Audio.mute = false;
                ac.Audio.Play();
            }
        }

        /// <summary>
        /// 停止播放SoundsAssets目录下指定音效
        /// </summary>
        private void StopSound(string soundName)
        {
            if (!IsSoundsOn)
            {
                return;
            }

            // Only music nodes can be stopped; a pooled effect name is ignored and the effect
            // plays to its end.
            if (audioNodeMusic.ContainsKey(soundName))
            {
                audioNodeMusic[soundName].Audio.Stop();
            }
            else
            {

            }
        }

        /// <summary>
        /// 关闭所有音效
        /// </summary>
        public void SoundsOff()
        {
            // The flag is cleared first, after which StopSound would return early, so bgm1 is
            // stopped on its AudioSource directly.
            IsSoundsOn = false;

            audioNodeMusic["bgm1"].Audio.Stop();
            foreach (AudioNode tmpAudioNode in audioNodeList)
            {
                // Muting rather than stopping lets effects already playing run on silently and be
                // recycled as usual.
                tmpAudioNode.Audio.mute = true;
            }
        }

        /// <summary>
        /// 打开所有音效
        /// </summary>
        public void SoundsOn()
        {
            // Set before PlaySound, whose IsSoundsOn check would otherwise drop the bgm1 request.
            IsSoundsOn = true;

            PlaySound("bgm1");
            foreach (AudioNode tmpAudioNode in audioNodeList)
            {
                tmpAudioNode.Audio.mute = false;
            }

        }

        /// <summary>
        /// 改变音量大小
        /// </summary>
        /// <param name="value">大于0小于1的浮点值</param>
        private void refreshSoundValue(float value)
        {

        }

        #region 游戏中调用接口

        /// <summary>
        /// 播放主菜单音乐
        /// </summary>
        public void PlayMenuBgSound()
        {
            // The other background tracks are stopped first so only one of bgm1, bgm2 and over
            // plays; rush, count and feibiao are left as they are.
            StopSound("bgm2");
            StopSound("over");
            PlaySound("bgm1");
        }

        /// <summary>
        /// 播放游戏场景背景音乐
        /// </summary>
        public void PlayGameBgSound()
        {
            StopSound("bgm1");
            StopSound("over");
            PlaySound("bgm2");
        }
        /// <summary>
        /// 播放游戏结束音乐
        /// </summary>
        public void PlayGameOverSound()
        {
            StopSound("bgm1");
            StopSound("bgm2");
            PlaySound("over");
        }

        /// <summary>
        /// 播放神行者技能音乐
        /// </summary>
        public void PlayRoleJTCSound()
        {
            PlaySound("rush");
        }

        /// <summary>
        /// 停止神行者技能音乐
        /// </summary>
        public void StopRoleJTCSound()
        {
            StopSound("rush");
        }

        /// <summary>
        /// 停止神行者飞镖音效
        /// </summary>
        public void StopFeiBiaoSound()
        {
            StopSound("feibiao");
            this.isPlayFeiBiao = false;
        }

        /// <summary>
        /// 播放角色跳跃音乐
        /// </summary>
        public void PlayRoleJumpSound()
        {
            PlaySound("jump");
        }

        /// <summary>
        /// 播放角色攻击音乐
        /// </summary>
        public void PlayRoleAttackSound()
        {
            PlaySound("attack");
        }

        /// <summary>
        /// 播放扣除金币音乐
        /// </summary>
        public void PlayDeductGold()
        {
            PlaySound("gold");
        }

        /// <summary>
        /// 播放敌人死亡音效
        /// </summary>
        /// <param name="enemyType">Enemy type.</param>
        public void PlayEnemyDieSound(int enemyType)
        {
            // Enemy types other than the three listed play nothing.
            switch (enemyType)
            {
                case EnemyConstant.Enemy_AnorA:
                    PlaySound("dead1");
                    break;
                case EnemyConstant.Enemy_AnorB:
                    PlaySound("dead2");
                    break;
                case EnemyConstant.Enemy_AnorC:
                    PlaySound("dead3");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 播放角色通过音乐
        /// </summary>
        public void PlayRoleThroughSound()
        {
            PlaySound("jumpthrough");
        }

        /// <summary>
        /// 播放凯特夜战回复音频
        /// </summary>
        public void PlaySkillHYZSound()
        {
            PlaySound("chop");
        }
        /// <summary>
        /// 播放凯特晋战停止音频
        /// </summary>
        public void PlayJZZEndSound()
        {
            PlaySound("brake");
        }

        /// <summary>
        /// 播放按钮点击音效
        /// </summary>
        public void PlayButtonClickSound()
        {
            PlaySound("button");
        }

        /// <summary>
        /// 播放积分增加的音效
        /// </summary>
        public void PlayScoreAddSound()
        {
            // "count" loops, so calling PlaySound while it plays would restart it; checking
            // isPlaying lets callers request it on every score change.
            if (!audioNodeMusic["count"].Audio.isPlaying)
            {
                PlaySound("count");
            }
        }
        /// <summary>
        /// 停止积分增加的音效
        /// </summary>
        public void StopScoreAddSound()
        {
            StopSound("count");
        }

        /// <summary>
        /// 播放角色复活音效
        /// </summary>
        public void PlayRoleRelifeSound()
        {
            PlaySound("fuhuo");
        }
        /// <summary>
        /// 播放吃飞刀音效
        /// </summary>
        public void PlaySwallowSound()
        {
            PlaySound("swallow");
        }
        /// <summary>
        /// 播放场景切换音效
        /// </summary>
        public void PlaySceneSwitchSound()
        {
            PlaySound("qiehuan");
        }
        /// <summary>
        /// 播放技能蓄气音效
        /// </summary>
        public void PlayRoleXuqiSound()
        {
            PlaySound("xuqi");
        }
        /// <summary>
        /// 播放角色落地音效
        /// </summary>
        public void PlayLandOnSound()
        {
            PlaySound("landonsurface");
        }
        /// <summary>
        /// 播放角色死亡音效
        /// </summary>
        public void PlayRoleDieSound()
        {
            PlaySound("roleDie");
        }
        /// <summary>
        /// 播放角色碎屏音效
        /// </summary>
        public void PlayScreenBreakSound()
        {
            PlaySound("screenBreak");
        }
        /// <summary>
        /// 播放持续飞镖音效
        /// </summary>
        public void PlayFeibiaoSound()
        {
            PlaySound("feibiao");
            this.isPlayFeiBiao = true;
        }

        #endregion 游戏中调用接口

        /// <summary>
        /// 游戏暂停时调用的方法
        /// </summary>
        public void PauseMusic()
        {
            StopSound("bgm2");


            // rush is only stopped while the player is in the JTC skill; ResumeMusic uses the same
            // test to restart it.
            if (PlayerCache.getInstance().Player.InSkillJTC)
            {
                StopSound("rush");
            }

            // Active effects, every music node and every idle pooled node are stopped so nothing
            // is audible while paused; active nodes still return to their pools through
            // checkSoundsState.
            foreach (AudioNode tmpAudioNode in audioNodeList)
            {
                tmpAudioNode.Audio.Stop();
            }

            foreach (AudioNode tmpAudioNode in audioNodeMusic.Values)
            {
                tmpAudioNode.Audio.Stop();
            }

            foreach (string key in audioNodeDiction.Keys)
            {
                foreach (AudioNode tmpAudioNode in audioNodeDiction[key])
                {
                    tmpAudioNode.Audio.Stop();
                }
            }
        }

        /// <summary>
        /// 游戏开始时播放背景音乐
        /// </summary>
        public void ResumeMusic()
        {
            //播放背景音乐
            PlaySound("bgm2");

            // bgm2 starts again from its beginning because PauseMusic stopped it; rush is replayed
            // only if the player is still in the JTC skill, and both requests are ignored while
            // sound is off.
            if (PlayerCache.getInstance().Player.InSkillJTC)
            {
                PlaySound("rush");
            }
        }
    }
}
