/*
 * Keeps road tiles covering the view from the left border to the right border, measured from the
 * camera X, using the same recycle-then-append pattern as the mid background. Tiles that leave on
 * the left are hidden and stored in IdleRoadMapQueue under their own Type. New tiles are taken
 * from the queue under the current sceneId or created with GameServer.createRoad, and are placed
 * right after LastRoad with no overlap. A static flag is cleared for the run and set again both at
 * the end and in the catch, so an exception cannot leave the refresh off.
 */
using System;
using System.Collections;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.service;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.thread
{
    class RoadThread : MonoBehaviour
    {
        /// <summary>
        /// True when no refresh is in progress. While it is false, execute does nothing.
        /// </summary>
        private static bool flag = true;
        //刷新路面地砖
        public static void execute()
        {
            try
            {
                if (flag)
                {
                    flag = false;

                    Vector3 baseLocalPos = RoadManager.getInstance().BaseRoadGameObject.transform.localPosition;

                    int count = 0;
                    Road firstRoad = null;
                    while (count < 10)
                    {
                        count++;
                        //(Road)路队列为空
                        if (RoadManager.getInstance().RoadQueue.Count <= 0)
                        {
                            break;
                        }
                        //(Road)获得顶部队列的路
                        firstRoad = (Road)RoadManager.getInstance().RoadQueue.Peek();
                        if (firstRoad == null)
                        {
                            break;
                        }
                        //路的宽度
                        float firstRoadWidth = GameServer.getRoadSize(firstRoad.Type)[0];
                        //暂存队列的位置
                        Vector3 firstGameObjectPos = firstRoad.GameObject.transform.localPosition;
                        //判断是否已出屏幕
                        if (baseLocalPos.x + firstGameObjectPos.x + firstRoadWidth < RoadConstant.left_Border + Camera.main.transform.localPosition.x)
                        {
                            //获得对应的空闲队列
                            Queue toIdleRoadQueue = (Queue)RoadManager.getInstance().IdleRoadMapQueue[firstRoad.Type];
                            // The idle queue for this type is created the first time one is
                            // needed.
                            if (toIdleRoadQueue == null)
                            {
                                toIdleRoadQueue = new Queue();
                                RoadManager.getInstance().IdleRoadMapQueue.Add(firstRoad.Type, toIdleRoadQueue);
                            }
                            firstRoad.GameObject.SetActive(false);
                            toIdleRoadQueue.Enqueue(firstRoad);
                            // The road was only peeked, so it is removed from the active queue
                            // after it is hidden and stored.
                            RoadManager.getInstance().RoadQueue.Dequeue();
                        }
                        else
                        {
                            break;
                        }
                    }
                    //出现地砖
                    count = 0;
                    while (count < 10)
                    {
                        count++;
                        if (RoadManager.getInstance().LastRoad == null)
                        {
                            // Starts the row through initFirstRoad when no road exists yet.
                            RoadManager.getInstance().initFirstRoad();
                        }
                        Road lastRoad = RoadManager.getInstance().LastRoad;
                        float lastRoadGameObjectX = baseLocalPos.x + lastRoad.GameObject.transform.localPosition.x;
                        if (lastRoadGameObjectX <= RoadConstant.right_Border + Camera.main.transform.localPosition.x)
                        {
                            float[] roadSize = GameServer.getRoadSize(GameServer.sceneId);
                            //获得对应的空闲队列
                            Queue toIdleRoadQueue = (Queue)RoadManager.getInstance().IdleRoadMapQueue[GameServer.sceneId];
                            if (toIdleRoadQueue == null)
                            {
                                toIdleRoadQueue = new Queue();
                                RoadManager.getInstance().IdleRoadMapQueue.Add(GameServer.sceneId, toIdleRoadQueue);
                            }
                            Vector3 vector = new Vector3();

                            Vector3 lastRoadVector = RoadManager.getInstance().getLastRoadLocalPosition();

                            // Centres the new road half its width plus half the last road's width
                            // past the last centre. roadSize is float, so no halving is lost. For
                            // example, two 128-wide roads with the last at 640 give 768.
                            vector.x = lastRoadVector.x + roadSize[0] / 2 + RoadManager.getInstance().getLastRoadSize()[0] / 2;
                            vector.y = lastRoadVector.y;
                            vector.z = lastRoadVector.z;
                            if (toIdleRoadQueue.Count > 0)
                            {
                                //已经生成的路会被放到空闲队列中，需要的时候取出
                                Road road = (Road)toIdleRoadQueue.Dequeue();
                                road.GameObject.SetActive(true);
                                GameServer.addGameObject(RoadManager.getInstance().BaseRoadGameObject, road.GameObject, vector, new Vector3(1, 1, 1));
                                RoadManager.getInstance().LastRoad = road;
                                RoadManager.getInstance().RoadQueue.Enqueue(road);

                            }
                            else
                            {//如果没有就重建。
                                lastRoad = GameServer.createRoad(GameServer.sceneId, vector);
                                RoadManager.getInstance().LastRoad = lastRoad;
                            }
                        }
                    }
                    flag = true;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("RoadThread err|" + e);
                // The flag is reset on failure too, or every later call would skip the refresh.
                flag = true;
            }
        }





    }
}
