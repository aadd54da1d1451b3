/*
 * Wraps a mid-background GameObject and renames it MidBg_<type>_<instance id>; type 2 with id 88,
 * for example, becomes "MidBg_2_88". The constructor enqueues each instance in MidBgManager's
 * queue as soon as it is built.
 */
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.manager;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.core
{
    class MidBg
    {
        private string name;
        private GameObject gameObject;
        private int type;
        private Vector2 size;

        public MidBg(int type, GameObject gameObject)
        {
            this.type = type;
            this.gameObject = gameObject;
            this.name = "MidBg" + Constant.UNDER_LINE + type + Constant.UNDER_LINE + gameObject.GetInstanceID();
            gameObject.name = name;
            // Because enqueuing happens in the constructor, each MidBg joins the queue in creation
            // order. Size is not set here and stays zero until assigned.
            MidBgManager.getInstance().MidBgQueue.Enqueue(this);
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
