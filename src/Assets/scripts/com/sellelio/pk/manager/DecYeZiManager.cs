/*
 * Spawns falling leaves on a repeating timer and recycles them. Each style change hides every
 * active leaf into YeziHideList and restarts AddYeZi with a new fall speed, wind and interval.
 * AddYeZi reuses the leaf hidden longest if there is one, otherwise it creates a new DecYeZi. It
 * then passes the speed and wind to that leaf's mover. Start begins in the menu style.
 */
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.core;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.manager
{
    /// <summary>
    /// 落叶管理: drops leaves from the top of the view in the menu's style, the game's style, or
    /// not at all; leaves that leave the view wait in YeziHideList to be dropped again.
    /// </summary>
    public class DecYeZiManager : MonoBehaviour
    {
        private List<DecYeZi> yeziList = new List<DecYeZi>();
        private List<DecYeZi> yeziHideList = new List<DecYeZi>();
        private float yeziSpeed;
        private float windSpeed;

        public List<DecYeZi> YeziHideList
        {
            get { return yeziHideList; }
            set { yeziHideList = value; }
        }

        public static DecYeZiManager getInstance()
        {
            return ResourceCache.getInstance().YeziManagerClass;
        }

        void Start()
        {
            ShowMenuStyle();
        }

        //菜单: 落叶慢, 风小
        public void ShowMenuStyle()
        {
            // One leaf every 1.5 s at speed 60 and wind 40, against one every 0.8 s at 100 and 80
            // in the game style.
            ShowStyle(60f, 40f, 1.5f);
        }

        //游戏中: 落叶快, 风大
        public void ShowGameStyle()
        {
            ShowStyle(100f, 80f, 0.8f);
        }

        public void DontShowStyle()
        {
            // Cancelling only stops new leaves. The loop then hides the ones still falling, and it
            // skips leaves already inactive so none enters the hide list twice.
            CancelInvoke("AddYeZi");
            foreach (DecYeZi yezi in yeziList)
            {
                if (yezi.GameObject.activeSelf)
                {
                    yezi.GameObject.SetActive(false);
                    yeziHideList.Add(yezi);
                }
            }
        }

        private void ShowStyle(float speed, float wind, float interval)
        {
            // The old timer and leaves are cleared before the new values are set; a start delay of
            // 0 drops the first leaf at once.
            DontShowStyle();
            yeziSpeed = speed;
            windSpeed = wind;
            InvokeRepeating("AddYeZi", 0, interval);
        }

        private void AddYeZi()
        {
            // x lies between -480 and 960 at height 320. A recycled leaf is placed at this
            // position plus the camera's local position.
            Vector3 pos = new Vector3(Random.Range(-480f, 960f), 320f, 0);
            DecYeZi yezi;
            if (yeziHideList.Count > 0)
            {
                // Taking index 0 reuses the leaf that has been hidden longest.
                yezi = yeziHideList[0];
                yeziHideList.RemoveAt(0);
                yezi.GameObject.transform.localPosition = pos + Camera.main.transform.localPosition;
                yezi.GameObject.SetActive(true);
            }
            else
            {
                yezi = new DecYeZi(pos);
                yeziList.Add(yezi);
            }
            yezi.MoveClass.ConfigData(yezi, yeziSpeed, windSpeed, 0);
        }
    }
}
