using Assets.scripts.com.sellelio.pk.core;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.cache
{
    /// <summary>
    /// Holds the player of the current round.
    /// </summary>
    class PlayerCache
    {
        private static PlayerCache instance = null;

        public static PlayerCache getInstance()
        {
            if (instance == null)
            {
                instance = new PlayerCache();
            }
            return instance;
        }

        public Player Player { get; set; }
        public Rigidbody PlayerRigid { get; set; }

        /// <summary>
        /// 2 while the shatter that ends JZZ plays; CollisionAction clears it to 0.
        /// </summary>
        public int HunDunStatic { get; set; }

        private SpriteAnimationController[] ghostingAnimation = new SpriteAnimationController[3];
        public SpriteAnimationController[] GhostingAnimation
        {
            get { return ghostingAnimation; }
            set { ghostingAnimation = value; }
        }
    }
}
