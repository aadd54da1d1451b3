/*
 * Keeps the building side of a level. It holds per-map-type BuildNode tables with their loop start
 * indexes, a queue of placed buildings in spawn order, and a pool of hidden buildings keyed by
 * scene id and then by type. CreateNewBuilding instantiates a prefab by building type, and
 * SetBuildingPosition attaches it under the game panel's building node. RemoveAllBuildings moves
 * every queued building into the pool of the current GameServer.sceneId. Tutorial buildings live
 * in their own list and are destroyed by ClearGuideBuildings, not pooled.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.manager
{
    /// <summary>
    /// Holds the building tables of the four map types, the buildings on screen in spawn order, the
    /// idle buildings by scene and type, and the tutorial's own buildings.
    /// </summary>
    class BuildingManager
    {
        private static BuildingManager instance = null;

        public static BuildingManager getInstance()
        {
            if (instance == null)
            {
                instance = new BuildingManager();
            }
            return instance;
        }

        /// <summary>
        /// One array per map type; the inner arrays start null until set through BuildNodeList.
        /// </summary>
        private BuildNode[][] buildNodeList = new BuildNode[4][];
        private int[] buildLoopStartID = new int[4];
        private Queue buildingQueue = new Queue();
        /// <summary>
        /// A Hashtable from scene id to a Hashtable from building type to a Queue of hidden
        /// Building objects; RemoveAllBuildings creates both levels on demand.
        /// </summary>
        private Hashtable idleBuildingHashtable = new Hashtable();
        private Building lastBuilding;
        private List<Building> guideBuildingList = new List<Building>();

        public BuildNode[][] BuildNodeList
        {
            get { return buildNodeList; }
            set { buildNodeList = value; }
        }

        public int[] BuildLoopStartID
        {
            get { return buildLoopStartID; }
            set { buildLoopStartID = value; }
        }

        public Queue BuildingQueue
        {
            get { return buildingQueue; }
            set { buildingQueue = value; }
        }

        public Hashtable IdleBuildingHashtable
        {
            get { return idleBuildingHashtable; }
            set { idleBuildingHashtable = value; }
        }

        public Building LastBuilding
        {
            get { return lastBuilding; }
            set { lastBuilding = value; }
        }

        public Building CreateNewBuilding(int sceneId, BuildNode node)
        {
            // The prefab path is PREFAB_BUILDING_PATH followed by the node's BuildType, so type 3
            // loads the path ending in 3.
            GameObject go = Object.Instantiate(Resources.Load(Constant.PREFAB_BUILDING_PATH + node.BuildType)) as GameObject;
            return new Building(node, go);
        }

        /// <summary>
        /// Places the building after the loop offset under the building node, with its floors
        /// solid again.
        /// </summary>
        public void SetBuildingPosition(Building building, int x, int y)
        {
            // The node's x is shifted by BuildOutLength: x 200 with an offset of 1000 places the
            // building at local x 1200, while y is used unchanged.
            GameServer.addGameObject(ResourceCache.getInstance().GamePanelObject.transform.FindChild(Constant.OBJECT_BUILDING_NODE_NAME).gameObject,
                building.GameObject, new Vector3(x + ResourceCache.getInstance().BuildOutLength, y, 0), Vector3.one);
            // Making the colliders solid again matters for a building taken back from the pool.
            // DownCol has no null check, so every building needs one, while UpCollider may be
            // missing.
            building.DownCol.isTrigger = false;
            if (building.UpCollider != null)
            {
                building.UpCollider.isTrigger = false;
            }
        }

        /// <summary>
        /// Hides every placed building into the idle pool of the current scene and its type.
        /// </summary>
        public void RemoveAllBuildings()
        {
            while (buildingQueue.Count > 0)
            {
                Building building = (Building)buildingQueue.Dequeue();
                // The pool is chosen by GameServer.sceneId at removal time, not by the scene the
                // building was created in.
                Hashtable sceneIdle = (Hashtable)idleBuildingHashtable[GameServer.sceneId];
                if (sceneIdle == null)
                {
                    sceneIdle = new Hashtable();
                    idleBuildingHashtable.Add(GameServer.sceneId, sceneIdle);
                }
                Queue idle = (Queue)sceneIdle[building.Type];
                if (idle == null)
                {
                    idle = new Queue();
                    sceneIdle.Add(building.Type, idle);
                }
                // The building is hidden but not destroyed, so it stays available in the pool.
                building.GameObject.SetActive(false);
                idle.Enqueue(building);
            }
            // LastBuilding is cleared together with the emptied queue.
            lastBuilding = null;
        }

        public Building AddBuildToGuideScene(int type, int x)
        {
            BuildNode node = new BuildNode();
            node.BuildType = type;
            node.X = x;
            // Guide buildings stand at the first road's height, ROAD_0_POSITION.y cast to int.
            node.Y = (int)Constant.ROAD_0_POSITION.y;
            // Guide buildings are always created fresh and never enter BuildingQueue, so
            // RemoveAllBuildings neither pools nor hides them.
            Building building = CreateNewBuilding(GameServer.sceneId, node);
            SetBuildingPosition(building, node.X, node.Y);
            guideBuildingList.Add(building);
            return building;
        }

        public void ClearGuideBuildings()
        {
            foreach (Building building in guideBuildingList)
            {
                // Removing the name keeps ItemMap from returning a destroyed building.
                ResourceCache.getInstance().ItemMap.Remove(building.Name);
                Object.Destroy(building.GameObject);
            }
            // Object.Destroy takes effect at the end of the frame, so the objects remain until
            // then although the list is already empty.
            guideBuildingList.Clear();
        }
    }
}
