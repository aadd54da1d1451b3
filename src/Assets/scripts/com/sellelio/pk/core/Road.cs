/*
 * Wraps a road segment's GameObject and renames it Road_<type>_<instance id>. Unless the type is
 * the sky type, it also registers the segment with RoadManager.
 */
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.manager;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.core
{
    class Road
    {
        private string name;
        private GameObject gameObject;
        private int type;
        private Vector2 size;

        public Road(int type, GameObject gameObject)
        {
            this.type = type;
            this.gameObject = gameObject;
            this.name = "Road" + Constant.UNDER_LINE + type + Constant.UNDER_LINE + gameObject.GetInstanceID();
            gameObject.name = name;
            // The type is compared with Constant.scene_sky (3), so road types follow the
            // zero-based scene indices. A sky road gets its name but is never passed to addRoad.
            // Size is not set by the constructor.
            if (type != Constant.scene_sky)
            {
                RoadManager.getInstance().addRoad(this);
            }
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

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public Vector2 Size
        {
            get { return size; }
            set { size = value; }
        }
    }
}
