/*
 * Wraps an enemy's GameObject built from an EnemyNode. The constructor names the object, moves it
 * to the node's coordinates, looks up its child effect objects and animation controller, and
 * registers it in the shared ResourceCache item map under its name. After that, other code reads
 * and changes the enemy only through plain properties. Layer, State and Xue are never set here and
 * keep 0, 0 and null until a caller assigns them.
 */
using System;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.core
{
    public class Enemy
    {
        private int layer;
        public int Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        private GameObject gameObject;
        private string name;
        private int type;
        private int state;
        private GameObject mHitGoal;
        /// <summary>
        /// 被玩家击杀的效果
        /// </summary>
        private GameObject beKillGameObject;

        private GameObject mPowerGameObject;

        private GameObject mXue;

        private SpriteAnimationController enemyAnimController;

        private ParticleSystem enemyAttDieParticle;

        private GameObject spriteObject;

        public Enemy()
        {
        }

        public Enemy(EnemyNode enemyNode, GameObject gameObject)
        {
            this.gameObject = gameObject;

            // The name doubles as the ItemMap key. For example, type 110 with instance id 42 gives
            // "enemy_110_42".
            gameObject.name = "enemy" + Constant.UNDER_LINE + enemyNode.Type + Constant.UNDER_LINE +
                              gameObject.GetInstanceID();

            name = gameObject.name;

            // Node coordinates are ints and z is forced to 0, replacing any z from the prefab.
            // This is a local position, relative to whatever parent the object already has.
            gameObject.transform.localPosition = new Vector3(enemyNode.X, enemyNode.Y, 0);

            // For the Aatt types (110–112) the daoguang, mingzhong and ziqiu children are not
            // looked up, so BeKillGameObject, HitGoal and PowerGameObject stay null. Every other
            // type must have all three children, or .gameObject throws.
            if (enemyNode.Type != EnemyConstant.Enemy_AattA && enemyNode.Type != EnemyConstant.Enemy_AattB && enemyNode.Type != EnemyConstant.Enemy_AattC)
            {
                beKillGameObject = gameObject.transform.FindChild("daoguang").gameObject;

                mHitGoal = gameObject.transform.FindChild("mingzhong").gameObject;

                mPowerGameObject = gameObject.transform.FindChild("ziqiu").gameObject;
            }
            
            // This reads through the GameObject property, which returns the field assigned above.
            // An EnemySprite child is required for every type.
            enemyAnimController =
                GameObject.transform.FindChild("EnemySprite").gameObject.GetComponent<SpriteAnimationController>();

            // The yanwu child is optional; when it is missing, EnemyAttDieParticle stays null. The
            // child is looked up twice, once for the null check and once for the component.
            if (gameObject.transform.FindChild("yanwu") != null)
                enemyAttDieParticle = gameObject.transform.FindChild("yanwu").GetComponent<ParticleSystem>();

            // This assigns through the SpriteObject property, using the same EnemySprite child the
            // animation controller came from.
            SpriteObject = gameObject.transform.FindChild("EnemySprite").gameObject;

            type = enemyNode.Type;
            // Registration is the last step, so an enemy whose required children are missing
            // throws before it is ever added to the map.
            ResourceCache.getInstance().ItemMap.Add(name, this);
        }


        /// <summary>
        /// Enemy的本地坐标
        /// </summary>
        public Vector3 getLocalPosition()
        {
            return gameObject.transform.localPosition;
        }

        public GameObject GameObject
        {
            get { return gameObject; }
            set { gameObject = value; }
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

        public GameObject BeKillGameObject
        {
            get { return beKillGameObject; }
            set { beKillGameObject = value; }
        }


        public GameObject PowerGameObject
        {
            get { return mPowerGameObject; }
            set { mPowerGameObject = value; }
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
