/*
 * Builds one shared dictionary the first time Instance is called. It maps each name in SoundNames
 * to the clip loaded from Constant.SOUNDS_PATH plus that name. Later Instance calls return the
 * same object, and AudioClipList exposes the dictionary for lookup or replacement.
 */
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.constant;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.cache
{
    /// <summary>
    /// Loads one clip for each sound name of SoundsConstant, keyed by that name.
    /// </summary>
    class AudioClipCache
    {
        private static AudioClipCache self = null;

        private static readonly string[] SoundNames = {
            SoundsConstant.SOUND_MENU_BG, SoundsConstant.SOUND_GAME_BG, SoundsConstant.SOUND_ROLE_JUMP,
            SoundsConstant.SOUND_SKILL_JTC, SoundsConstant.SOUND_ROLE_KILL, SoundsConstant.SOUND_ENEMY_DIE_A,
            SoundsConstant.SOUND_ENEMY_DIE_B, SoundsConstant.SOUND_SKILL_HYZ, SoundsConstant.SOUND_SKILL_JZZ_END,
            SoundsConstant.SOUND_BUTTON_CLICK, SoundsConstant.SOUND_GAME_OVER, SoundsConstant.SOUND_SCORE_ADD,
            SoundsConstant.SOUND_ROLE_SWALLOW, SoundsConstant.SOUND_SCENE_SWITCH, SoundsConstant.SOUND_XU_QI,
            SoundsConstant.SOUND_ROLE_FUHUO, SoundsConstant.SOUND_ROLE_LANDON, SoundsConstant.SOUND_ROLE_THROUGH,
            SoundsConstant.SOUND_SCREEN_BREAK, SoundsConstant.SOUND_ENEMY_DIE_C, SoundsConstant.SOUND_PLAYER_DIE,
            SoundsConstant.SOUND_FEI_BIAO, SoundsConstant.SOUND_DEDUCT_GOLD
        };

        private Dictionary<string, AudioClip> audioClipList = new Dictionary<string, AudioClip>();

        private AudioClipCache()
        {
            foreach (string name in SoundNames)
            {
                // Resources.Load gives null when nothing is at the path, and the as cast gives
                // null for an asset that is not a clip, so a missing sound is stored as a null
                // entry. Add throws if SoundNames holds the same name twice.
                audioClipList.Add(name, Resources.Load(Constant.SOUNDS_PATH + name) as AudioClip);
            }
        }

        public static AudioClipCache Instance()
        {
            if (self == null)
            {
                self = new AudioClipCache();
            }
            return self;
        }

        /// <summary>
        /// Setting this replaces the whole dictionary that every later Instance caller reads.
        /// </summary>
        public Dictionary<string, AudioClip> AudioClipList
        {
            get { return audioClipList; }
            set { audioClipList = value; }
        }
    }
}
