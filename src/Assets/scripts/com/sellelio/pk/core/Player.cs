/*
 * Holds the player's state as fields behind get/set properties: the GameObject and its sprite
 * components, effect objects, timers, skill flags, skill power and death state. The class has no
 * logic of its own, so any rule between fields, such as which skill flags may be true together, is
 * kept by the code that sets them. A new Player starts in the common state and alive, with no
 * skill active, skill power 0 and a JTC camera scale of 3.
 */
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.core
{
    class Player
    {
        private int id;
        private string name;
        private GameObject gameObject;

        private SpriteAnimationController mspriteAnimationController;
        private UISpriteAnimation mSpriteAnimation;
        private UISprite mSprite;
        private GameObject update_JTC;

        private GameObject resurgenceByProp;

        private GameObject resurgenceByOneself;

        /// <summary>
        /// These time fields are floats whose unit is not fixed here. They are stored as given and
        /// never compared within this class.
        /// </summary>
        private float mFullScreenAttackTime;
        private float mInvincibleTime;
        private bool mInvincible;
        /// <summary>
        /// Skill power is not clamped here; Constant.SkillPowerMaxValue (60) is a separate constant
        /// that this class does not apply.
        /// </summary>
        private float skillPowerValue;
        private bool inSkillHYZ;
        private bool inSkillJTC;
        private bool inSkillJZZ;
        private float endSkillJTCTime;

        //状态
        private bool isDead;
        /// <summary>
        /// InCommon starts true while all three skill flags start false, so a fresh Player is in
        /// the common state with no skill running.
        /// </summary>
        private bool inCommon = true;


        //技能3
        private float jTCCameraScale = 3f;


        public Player()
        {
        }

        /// <summary>
        /// isDead is already false by default; the assignment only makes the starting state
        /// explicit. Id and GameObject stay unset until assigned.
        /// </summary>
        public Player(string name)
        {
            this.name = name;
            isDead = false;
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public GameObject GameObject
        {
            get { return gameObject; }
            set { gameObject = value; }
        }

        /// <summary>
        /// The property name begins with "mS", while its field is spelled "msprite…"; the two
        /// differ only in the case of one letter.
        /// </summary>
        public SpriteAnimationController mSpriteAnimationController
        {
            get { return mspriteAnimationController; }
            set { mspriteAnimationController = value; }
        }

        public UISpriteAnimation SpriteAnimation
        {
            get { return mSpriteAnimation; }
            set { mSpriteAnimation = value; }
        }

        public UISprite Sprite
        {
            get { return mSprite; }
            set { mSprite = value; }
        }

        public GameObject Update_JTC
        {
            get { return update_JTC; }
            set { update_JTC = value; }
        }

        public GameObject ResurgenceByProp
        {
            get { return resurgenceByProp; }
            set { resurgenceByProp = value; }
        }

        public GameObject ResurgenceByOneself
        {
            get { return resurgenceByOneself; }
            set { resurgenceByOneself = value; }
        }

        public float FullScreenAttackTime
        {
            get { return mFullScreenAttackTime; }
            set { mFullScreenAttackTime = value; }
        }

        public float InvincibleTime
        {
            get { return mInvincibleTime; }
            set { mInvincibleTime = value; }
        }

        public bool Invincible
        {
            get { return mInvincible; }
            set { mInvincible = value; }
        }

        public float SkillPowerValue
        {
            get { return skillPowerValue; }
            set { skillPowerValue = value; }
        }

        public bool InCommon
        {
            get { return inCommon; }
            set { inCommon = value; }
        }

        public bool InSkillHYZ
        {
            get { return inSkillHYZ; }
            set { inSkillHYZ = value; }
        }

        public bool InSkillJTC
        {
            get { return inSkillJTC; }
            set { inSkillJTC = value; }
        }

        public bool InSkillJZZ
        {
            get { return inSkillJZZ; }
            set { inSkillJZZ = value; }
        }

        public float EndSkillJTCTime
        {
            get { return endSkillJTCTime; }
            set { endSkillJTCTime = value; }
        }

        public bool IsDead
        {
            get { return isDead; }
            set { isDead = value; }
        }

        public float JTCCameraScale
        {
            get { return jTCCameraScale; }
            set { jTCCameraScale = value; }
        }
    }
}
