using System;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.core
{
    /// <summary>
    /// Wraps an enemy's scene object and its named child parts. The enemy registers itself in
    /// ItemMap under its generated name.
    /// </summary>
    public class Enemy
    {
        private int layer;
        public int Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        private GameObject gameObjcet;
        private string name;
        private int type;
        private int state;
        private GameObject mHitGoal;
        /// <summary>
        /// 被玩家击杀的效果
        /// </summary>
        private GameObject beKillGameObjcet;

        private GameObject mPowerGameObjcet;

        private GameObject mXue;

        private SpriteAnimationController enemyAnimController;

        private ParticleSystem enemyAttDieParticle;

        private GameObject spriteObject;

        public Enemy()
        {
        }

        public Enemy(EnemyNode enemyNode, GameObject gameObject)
        {
            this.gameObjcet = gameObject;

            // The name is built as "enemy_type_instanceId". It has to be unique, because it is
            // added to ItemMap and Dictionary.Add throws on a duplicate.
            gameObjcet.name = "enemy" + Constant.UNDER_LINE + enemyNode.Type + Constant.UNDER_LINE +
                              gameObjcet.GetInstanceID();

            name = gameObjcet.name;

            Vector3 tempPostion = new Vector3(enemyNode.X, enemyNode.Y, 0);

            gameObjcet.transform.localPosition = tempPostion;

            // The Aatt types have no daoguang, mingzhong or ziqiu children. For those types the
            // HitGoal, BeKill and Power fields stay null.
            if (enemyNode.Type != EnemyConstant.Enemy_AattA && enemyNode.Type != EnemyConstant.Enemy_AattB && enemyNode.Type != EnemyConstant.Enemy_AattC)
            {
                beKillGameObjcet = gameObjcet.transform.FindChild("daoguang").gameObject;

                mHitGoal = gameObjcet.transform.FindChild("mingzhong").gameObject;

                mPowerGameObjcet = gameObjcet.transform.FindChild("ziqiu").gameObject;
            }
            
            // Every enemy prefab needs an "EnemySprite" child. Without one, this line throws a
            // NullReferenceException.
            enemyAnimController =
                GameObjcet.transform.FindChild("EnemySprite").gameObject.GetComponent<SpriteAnimationController>();

            // The yanwu child is optional. When it is missing, EnemyAttDieParticle stays null.
            if (gameObjcet.transform.FindChild("yanwu") != null)
                enemyAttDieParticle = gameObjcet.transform.FindChild("yanwu").GetComponent<ParticleSystem>();

            SpriteObject = gameObjcet.transform.FindChild("EnemySprite").gameObject;

            type = enemyNode.Type;
            // Registration happens last, so the ItemMap entry is only added once every required
            // child has been found.
            ResourceCache.getInstance().ItemMap.Add(name, this);
        }


        /// <summary>
        /// Enemy的本地坐标
        /// </summary>
        public Vector3 getLocalPosition()
        {
            return gameObjcet.transform.localPosition;
        }

        public GameObject GameObjcet
        {
            get { return gameObjcet; }
            set { gameObjcet = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public int State
        {
            get { return state; }
            set { state = value; }
        }


        public GameObject HitGoal
        {
            get { return mHitGoal; }
            set { mHitGoal = value; }
        }

        public GameObject BeKillGameObjcet
        {
            get { return beKillGameObjcet; }
            set { beKillGameObjcet = value; }
        }


        public GameObject PowerGameObjcet
        {
            get { return mPowerGameObjcet; }
            set { mPowerGameObjcet = value; }
        }

        public GameObject Xue
        {
            get { return mXue; }
            set { mXue = value; }
        }

        public SpriteAnimationController EnemyAnimController
        {
            get { return enemyAnimController; }
            set { enemyAnimController = value; }
        }

        public ParticleSystem EnemyAttDieParticle
        {
            get { return enemyAttDieParticle; }
            set { enemyAttDieParticle = value; }
        }

        public GameObject SpriteObject
        {
            get { return spriteObject; }
            set { spriteObject = value; }
        }
    }
}
