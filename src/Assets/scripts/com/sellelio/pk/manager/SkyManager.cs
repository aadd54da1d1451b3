using System.Collections;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;

namespace Assets.scripts.com.sellelio.pk.manager
{
    /// <summary>
    /// State of the sky stage: the SKY tables by block index, the roads and enemies placed from
    /// them, the idle sky roads, and the switch and pause flags.
    /// </summary>
    class SkyManager
    {
        private static SkyManager instance = null;

        public static SkyManager getInstance()
        {
            if (instance == null)
            {
                instance = new SkyManager();
            }
            return instance;
        }

        private Hashtable enemyNodeMap = new Hashtable();
        private Hashtable roadNodeMap = new Hashtable();
        private Hashtable idleRoadMap = new Hashtable();
        private Queue roadQueue = new Queue();
        private Queue enemyQueue = new Queue();
        private bool sceneSwitchState;
        private bool isPause;
        private int power;

        public Hashtable EnemyNodeMap
        {
            get { return enemyNodeMap; }
            set { enemyNodeMap = value; }
        }

        public Hashtable RoadNodeMap
        {
            get { return roadNodeMap; }
            set { roadNodeMap = value; }
        }

        public Hashtable IdleRoadMap
        {
            get { return idleRoadMap; }
            set { idleRoadMap = value; }
        }

        public Queue RoadQueue
        {
            get { return roadQueue; }
            set { roadQueue = value; }
        }

        public Queue EnemyQueue
        {
            get { return enemyQueue; }
            set { enemyQueue = value; }
        }

        /// <summary>
        /// True while the screen switches between the main and the sky stage.
        /// </summary>
        public bool SceneSwitchState
        {
            get { return sceneSwitchState; }
            set { sceneSwitchState = value; }
        }

        public bool IsPause
        {
            get { return isPause; }
            set { isPause = value; }
        }

        public int Power
        {
            get { return power; }
            set { power = value; }
        }

        /// <summary>
        /// Hides the placed sky roads into the idle pool (key 3, as SkyThead uses) and the sky
        /// enemies into the enemy pools.
        /// </summary>
        public void clearAll()
        {
            Queue idle = (Queue)idleRoadMap[Constant.scene_sky];
            if (idle == null)
            {
                idle = new Queue();
                idleRoadMap.Add(Constant.scene_sky, idle);
            }
            while (roadQueue.Count > 0)
            {
                Road road = (Road)roadQueue.Dequeue();
                road.GameObject.SetActive(false);
                idle.Enqueue(road);
            }
            while (enemyQueue.Count > 0)
            {
                EnemyManager.getInstance().ToIdle((Enemy)enemyQueue.Dequeue());
            }
        }

        public void AllEnemyAnimationPause()
        {
            foreach (Enemy enemy in enemyQueue)
            {
                enemy.EnemyAnimController.PauseAnimation();
            }
        }

        public void AllEnemyAnimationResume()
        {
            foreach (Enemy enemy in enemyQueue)
            {
                enemy.EnemyAnimController.ResumeAnimation();
            }
        }
    }
}
