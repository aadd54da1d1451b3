/*
 * Pools road pieces. Placed pieces sit in a queue in the order addRoad received them, and
 * RemoveAllRoads deactivates them into idle queues kept per type. lastRoad holds the piece that
 * the next one is lined up after. initFirstRoad seeds lastRoad through GameServer, and the
 * position and size getters read from it, so it must be set before they are called. The node that
 * road pieces hang under is looked up once under the game panel and then cached.
 */
using System.Collections;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.manager
{
    /// <summary>
    /// Keeps the road pieces on screen in placing order, the idle pieces by type, and the last one
    /// placed, which the next piece is lined up after.
    /// </summary>
    class RoadManager
    {
        private static RoadManager instance = null;

        public static RoadManager getInstance()
        {
            if (instance == null)
            {
                instance = new RoadManager();
            }
            return instance;
        }

        private Queue roadQueue = new Queue();
        private Hashtable idleRoadMapQueue = new Hashtable();
        private Road lastRoad;
        private GameObject baseRoadGameObject;

        public Queue RoadQueue
        {
            get { return roadQueue; }
            set { roadQueue = value; }
        }

        public Hashtable IdleRoadMapQueue
        {
            get { return idleRoadMapQueue; }
            set { idleRoadMapQueue = value; }
        }

        public Road LastRoad
        {
            get { return lastRoad; }
            set { lastRoad = value; }
        }

        public GameObject BaseRoadGameObject
        {
            get
            {
                if (baseRoadGameObject == null)
                {
                    baseRoadGameObject = ResourceCache.getInstance().GamePanelObject.transform.FindChild(Constant.OBJECT_ROAD_NODE_NAME).gameObject;
                }
                return baseRoadGameObject;
            }
            set { baseRoadGameObject = value; }
        }

        public void addRoad(Road road)
        {
            roadQueue.Enqueue(road);
        }

        public void initFirstRoad()
        {
            // Builds the opening piece for the current scene at the fixed start position and makes
            // it the anchor; this method itself does not put it into roadQueue.
            lastRoad = GameServer.createRoad(GameServer.sceneId, Constant.ROAD_0_POSITION);
        }

        public Vector3 getLastRoadLocalPosition()
        {
            return lastRoad.GameObject.transform.localPosition;
        }

        public float[] getLastRoadSize()
        {
            // Looks the size up by the last piece's type rather than by its object; throws if
            // lastRoad is null, as it is after RemoveAllRoads.
            return GameServer.getRoadSize(lastRoad.Type);
        }

        /// <summary>
        /// Hides every placed piece into the idle pool of its type.
        /// </summary>
        public void RemoveAllRoads()
        {
            while (roadQueue.Count > 0)
            {
                Road road = (Road)roadQueue.Dequeue();
                // The Hashtable gives null for an unseen type, so the first piece of each type
                // creates its idle queue before it is enqueued.
                Queue idle = (Queue)idleRoadMapQueue[road.Type];
                if (idle == null)
                {
                    idle = new Queue();
                    idleRoadMapQueue.Add(road.Type, idle);
                }
                road.GameObject.SetActive(false);
                idle.Enqueue(road);
            }
            // Cleared so that nothing lines up after a hidden piece; initFirstRoad or the LastRoad
            // setter must set it again before the position or size getters are used.
            lastRoad = null;
        }
    }
}
