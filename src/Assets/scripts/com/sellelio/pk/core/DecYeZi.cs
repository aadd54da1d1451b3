/*
 * Creates one decorative leaf object from the cached prefab under the cached manager object,
 * places it relative to the main camera, and keeps its DecYeZiMove component for later control.
 */
using Assets.scripts.com.sellelio.pk.cache;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.core
{
    /// <summary>
    /// 背景装饰类
    /// </summary>
    public class DecYeZi
    {
        private GameObject gameObject;
        private DecYeZiMove moveClass;

        public DecYeZi(Vector3 pos)
        {
            gameObject =
                Object.Instantiate(ResourceCache.getInstance().YeziPrefab) as GameObject;
            gameObject.transform.parent = ResourceCache.getInstance().YeziManagerObject.transform;
            // pos is an offset from the camera's local position. pos (100,0,0) with the camera at
            // (2000,0,-10) gives (2100,0,-10), so z is offset as well.
            gameObject.transform.localPosition = pos + Camera.main.transform.localPosition;
            gameObject.transform.localScale = Vector3.one;
            moveClass = gameObject.GetComponent<DecYeZiMove>();
        }

        public GameObject GameObject
        {
            get { return gameObject; }
            set { gameObject = value; }
        }

        public DecYeZiMove MoveClass
        {
            get { return moveClass; }
            set { moveClass = value; }
        }
    }
}
