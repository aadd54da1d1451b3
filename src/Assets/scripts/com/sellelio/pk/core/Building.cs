/*
 * Wraps a placed building's GameObject. It gives the object a unique name, registers it in the
 * shared ResourceCache item map and caches its collider references. All setup happens in the
 * constructor that takes a BuildNode; the parameterless constructor leaves every field unset.
 */
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.core
{
    public class Building
    {
        private GameObject gameObject;
        private string name;
        private int type;
        private Collider upCollider;
        private Collider downCol;
        private Transform collidersTransform;

        public Building()
        {
        }

        public Building(BuildNode buildNode, GameObject gameObject)
        {
            this.gameObject = gameObject;
            // The GameObject is renamed, and the same string becomes the map key. For example,
            // type 122 with instance id 57 gives "build_122_57", and the instance id keeps two
            // buildings of one type apart.
            gameObject.name = "build" + Constant.UNDER_LINE + buildNode.BuildType + Constant.UNDER_LINE +
                              gameObject.GetInstanceID();
            this.name = gameObject.name;
            this.type = buildNode.BuildType;
            ResourceCache.getInstance().ItemMap.Add(name, this);

            // Only Building_Atwo (122) has its upper collider looked up; for other types
            // UpCollider stays null.
            if (buildNode.BuildType == EnemyConstant.Building_Atwo)
            {
                upCollider = gameObject.transform.FindChild("Colliders/upCol").gameObject.collider;
            }

            // Every building prefab needs a Colliders/downCol child: FindChild returns null when
            // the child is absent, and .gameObject then throws.
            downCol = gameObject.transform.FindChild("Colliders/downCol").gameObject.collider;
            collidersTransform = gameObject.transform.FindChild("Colliders");
        }

        public Vector3 getGameObjectLocalPosition()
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

        public Collider UpCollider
        {
            get { return upCollider; }
            set { upCollider = value; }
        }

        public Collider DownCol
        {
            get { return downCol; }
            set { downCol = value; }
        }

        public Transform CollidersTransform
        {
            get { return collidersTransform; }
            set { collidersTransform = value; }
        }
    }
}
