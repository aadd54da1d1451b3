/*
 * Keeps the enemy side of a level. It holds per-map-type EnemyNode tables with their loop start
 * indexes, a queue of enemies on screen, hidden enemies pooled by type, and the tutorial's
 * enemies. CreateNewEnemy instantiates a prefab by type, and SetEnemyPosition parents and resets
 * an enemy for the main or the sky scene. KillTheEnemy runs the death once per placement, and
 * ToIdle and RemoveAllEnemies hide enemies into the pool. Pausing and resuming animations reaches
 * only the enemies in EnemyQueue.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.manager
{
    /// <summary>
    /// Holds the enemy tables of the four map types, the enemies on screen in spawn order, the idle
    /// enemies by type, and the tutorial's own enemies.
    /// </summary>
    class EnemyManager
    {
        private static EnemyManager instance = null;

        public static EnemyManager getInstance()
        {
            if (instance == null)
            {
                instance = new EnemyManager();
            }
            return instance;
        }

        private EnemyNode[][] enemyNodeList = new EnemyNode[4][];
        private int[] enemyLoopStartID = new int[4];
        private Queue enemyQueue = new Queue();
        /// <summary>
        /// A Hashtable from enemy type to a Queue of hidden Enemy objects. Unlike the building
        /// pool, it has a single level with no scene key.
        /// </summary>
        private Hashtable idleEnemyHashtable = new Hashtable();
        private Enemy lastEnemy;
        private List<Enemy> guideEnemyList = new List<Enemy>();

        public EnemyNode[][] EnemyNodeList
        {
            get { return enemyNodeList; }
            set { enemyNodeList = value; }
        }

        public int[] EnemyLoopStartID
        {
            get { return enemyLoopStartID; }
            set { enemyLoopStartID = value; }
        }

        public Queue EnemyQueue
        {
            get { return enemyQueue; }
            set { enemyQueue = value; }
        }

        public Hashtable IdleEnemyHashtable
        {
            get { return idleEnemyHashtable; }
            set { idleEnemyHashtable = value; }
        }

        public Enemy LastEnemy
        {
            get { return lastEnemy; }
            set { lastEnemy = value; }
        }

        public Enemy CreateNewEnemy(EnemyNode node)
        {
            // The prefab path is PREFAB_ENEMY_PATH followed by the node's Type, so type 110 loads
            // the path ending in 110.
            GameObject go = Object.Instantiate(Resources.Load(Constant.PREFAB_ENEMY_PATH + node.Type)) as GameObject;
            return new Enemy(node, go);
        }

        /// <summary>
        /// Places the enemy at its node, in the main scene (1) after the loop offset under the
        /// enemy node, or in the sky scene (2) under sky_enemy; the lane follows the node's height.
        /// A pooled enemy comes back alive.
        /// </summary>
        public void SetEnemyPosition(Enemy enemy, EnemyNode node, int sceneType)
        {
            Vector3 pos = new Vector3(node.X, node.Y, 0);
            // Any sceneType other than main_scene keeps the sky parent and the unshifted position;
            // if SkyEnemyGameObject was never set, the parent assignment throws.
            GameObject parent = ResourceCache.getInstance().SkyEnemyGameObject;
            if (sceneType == Constant.main_scene)
            {
                // In the main scene, node x 300 with an EnemyOutLength of 2000 places the enemy at
                // local x 2300.
                pos.x += ResourceCache.getInstance().EnemyOutLength;
                parent = ResourceCache.getInstance().GamePanelObject.transform.FindChild(Constant.OBJECT_ENEMY_NODE_NAME).gameObject;
            }
            enemy.GameObject.transform.parent = parent.transform;
            enemy.GameObject.transform.localPosition = pos;
            enemy.GameObject.transform.localScale = Vector3.one;

            // The top threshold is tested first, so an enemy that passes both thresholds gets lane
            // 3.
            if (node.Y >= EnemyConstant.ENEMY_LAYER_THR_HEIGHT)
            {
                enemy.Layer = 3;
            }
            else if (node.Y >= EnemyConstant.ENEMY_LAYER_TWO_HEIGHT)
            {
                enemy.Layer = 2;
            }
            else
            {
                enemy.Layer = 1;
            }

            // State 0 with the collider enabled undoes what KillTheEnemy set, so a pooled enemy
            // can be hit and killed again; its auto-check state is reset too.
            enemy.State = 0;
            enemy.SpriteObject.collider.enabled = true;
            enemy.SpriteObject.GetComponent<EnemyAutoCheck>().ResetCheckState();
            // HitGoal and PowerGameObject have no null check of their own; they are only touched
            // when BeKillGameObject exists.
            if (enemy.BeKillGameObject != null)
            {
                enemy.BeKillGameObject.SetActive(false);
                enemy.HitGoal.SetActive(false);
                enemy.PowerGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Kills an enemy once: die sound by type, the kill effect, then the enemy fades out and
        /// the kill is counted.
        /// </summary>
        public void KillTheEnemy(Enemy enemy)
        {
            // State 1 marks a kill already done, so any later contact before the next placement
            // returns here without another sound or count.
            if (enemy.State == 1)
            {
                return;
            }
            enemy.State = 1;
            // The collider is disabled at once, so the dying enemy gives no further contacts while
            // it fades.
            enemy.SpriteObject.collider.enabled = false;
            SoundsManager.getInstance().PlayEnemyDieSound(enemy.Type);
            if (enemy.BeKillGameObject != null)
            {
                enemy.BeKillGameObject.SetActive(true);
                enemy.HitGoal.SetActive(true);
                enemy.PowerGameObject.SetActive(true);
            }
            if (enemy.EnemyAttDieParticle != null)
            {
                enemy.EnemyAttDieParticle.Play();
            }
            // The enemy is not pooled here; the fade is started and UIDisplay receives the enemy
            // itself to count the kill.
            enemy.EnemyAnimController.DelayDisappear();
            UIDisplay.Instance.OnEveryKillNumber(enemy);
        }

        public void AllEnemyAnimationPause()
        {
            // Only enemies in EnemyQueue are affected; guide enemies and pooled ones are skipped.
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

        /// <summary>
        /// Puts the enemy back into the idle pool of its type, hidden.
        /// </summary>
        public void ToIdle(Enemy enemy)
        {
            // The Queue for a type is created on first use. ToIdle does not touch EnemyQueue, and
            // RemoveAllEnemies dequeues each enemy before passing it here.
            Queue idle = (Queue)idleEnemyHashtable[enemy.Type];
            if (idle == null)
            {
                idle = new Queue();
                idleEnemyHashtable.Add(enemy.Type, idle);
            }
            enemy.GameObject.SetActive(false);
            idle.Enqueue(enemy);
        }

        public void RemoveAllEnemies()
        {
            while (enemyQueue.Count > 0)
            {
                ToIdle((Enemy)enemyQueue.Dequeue());
            }
            // LastEnemy is cleared together with the emptied queue.
            lastEnemy = null;
        }

        public Enemy AddEnemyToGuideScene(int type, int x, int y)
        {
            EnemyNode node = new EnemyNode();
            node.Type = type;
            node.X = x;
            node.Y = y;
            // Guide enemies are always created fresh and placed in the main scene, and they stay
            // out of EnemyQueue and the idle pool.
            Enemy enemy = CreateNewEnemy(node);
            SetEnemyPosition(enemy, node, Constant.main_scene);
            guideEnemyList.Add(enemy);
            return enemy;
        }

        public void ClearGuideEnemies()
        {
            foreach (Enemy enemy in guideEnemyList)
            {
                // Removing the name keeps ItemMap from returning a destroyed enemy; Remove returns
                // false without error for a name never added.
                ResourceCache.getInstance().ItemMap.Remove(enemy.Name);
                Object.Destroy(enemy.GameObject);
            }
            guideEnemyList.Clear();
        }
    }
}
