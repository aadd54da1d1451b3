/*
 * Pools the mid-layer background objects. Placed backgrounds wait in a first-in-first-out queue,
 * and RemoveAllMidBgs deactivates them into idle queues kept per type in a Hashtable so they can
 * be reused. One shared instance, made on the first getInstance call, holds all of this state. The
 * parent object is looked up under the game panel the first time it is asked for and then cached.
 */
using System.Collections;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.manager
{
    /// <summary>
    /// Keeps the mid backgrounds on screen in placing order, the idle ones by scene, and the last
    /// one placed.
    /// </summary>
    class MidBgManager
    {
        private static MidBgManager instance = null;

        /// <summary>
        /// Creates the instance on the first call and returns that same one afterwards, so every
        /// caller shares the same queues.
        /// </summary>
        public static MidBgManager getInstance()
        {
            if (instance == null)
            {
                instance = new MidBgManager();
            }
            return instance;
        }

        private Queue midBgQueue = new Queue();
        private Hashtable idleMidBgQueue = new Hashtable();
        private MidBg lastMidBg;
        private GameObject midBgParentGameObject;

        public Queue MidBgQueue
        {
            get { return midBgQueue; }
            set { midBgQueue = value; }
        }

        public Hashtable IdleMidBgQueue
        {
            get { return idleMidBgQueue; }
            set { idleMidBgQueue = value; }
        }

        public MidBg LastMidBg
        {
            get { return lastMidBg; }
            set { lastMidBg = value; }
        }

        public GameObject MidBgParentGameObject
        {
            get
            {
                if (midBgParentGameObject == null)
                {
                    // The search runs only while the field is null; after that the found child is
                    // reused.
                    midBgParentGameObject = ResourceCache.getInstance().GamePanelObject.transform.FindChild(Constant.MidBg).gameObject;
                }
                return midBgParentGameObject;
            }
            set { midBgParentGameObject = value; }
        }

        public Vector3 getLastMidBgLocalPosition()
        {
            // Needs lastMidBg to be set; after RemoveAllMidBgs it is null and this call throws a
            // NullReferenceException.
            return lastMidBg.GameObject.transform.localPosition;
        }

        /// <summary>
        /// Hides every placed background into the idle pool of its scene.
        /// </summary>
        public void RemoveAllMidBgs()
        {
            while (midBgQueue.Count > 0)
            {
                MidBg midBg = (MidBg)midBgQueue.Dequeue();
                // A Hashtable gives null for a missing key, so the first background of a type
                // creates that type's idle queue; Add cannot meet a duplicate here because the key
                // was just found absent.
                Queue idle = (Queue)idleMidBgQueue[midBg.Type];
                if (idle == null)
                {
                    idle = new Queue();
                    idleMidBgQueue.Add(midBg.Type, idle);
                }
                midBg.GameObject.SetActive(false);
                idle.Enqueue(midBg);
            }
            lastMidBg = null;
        }
    }
}
