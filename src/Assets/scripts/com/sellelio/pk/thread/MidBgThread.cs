/*
 * Keeps the mid-ground background tiles covering the view between the left and right borders,
 * measured from the camera X. Active tiles are kept in MidBgQueue in left-to-right order. Tiles
 * scrolled past the left border are hidden and moved into the idle queue for the current scene in
 * IdleMidBgQueue. New tiles are placed after LastMidBg, either taken from that idle queue or made
 * with GameServer.createMidBg. Each loop runs at most 10 times per call. Exceptions are logged and
 * swallowed, so the repeating timer keeps calling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.service;
using Assets.scripts.com.sellelio.pk.util;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.thread
{
    class MidBgThread : MonoBehaviour
    {
        public static void execute()
        {
            try
            {
                // Tile positions are local to this parent, so the parent's X is added to compare
                // them with the camera X.
                Vector3 baseBgLocalPos = MidBgManager.getInstance().MidBgParentGameObject.transform.localPosition;
                int count = 0;
                MidBg firstMidBg = null;
                while (count < 10)
                {
                    count++;
                    if (MidBgManager.getInstance().MidBgQueue.Count <= 0)
                    {
                        break;
                    }
                    firstMidBg = (MidBg)MidBgManager.getInstance().MidBgQueue.Peek();
                    if (firstMidBg == null)
                    {
                        break;
                    }
                    float firstMidWidth = GameServer.getMidBgSize(GameServer.sceneId)[0];
                    Vector3 firstMidBgPos = firstMidBg.GameObject.transform.localPosition;
                    // A tile is recycled once its X plus a full width lies left of the left border
                    // plus the camera X. The width comes from the current scene's tile size. For
                    // example, with parent 0, tile 100, width 512, border -600 and camera 1300,
                    // 612 < 700, so it is recycled.
                    if (baseBgLocalPos.x + firstMidBgPos.x + firstMidWidth < MidBgConstant.left_Border + Camera.main.transform.localPosition.x)
                    {
                        // Idle queues are keyed by sceneId and are created the first time they are
                        // needed.
                        Queue toMidBgQueue = (Queue)MidBgManager.getInstance().IdleMidBgQueue[GameServer.sceneId];
                        if (toMidBgQueue == null)
                        {
                            toMidBgQueue = new Queue();
                            MidBgManager.getInstance().IdleMidBgQueue.Add(GameServer.sceneId,toMidBgQueue);
                        }
                        
                        firstMidBg.GameObject.SetActive(false);
                        toMidBgQueue.Enqueue(firstMidBg);
                        // The tile was only peeked above, so it leaves the active queue only after
                        // it is hidden and stored as idle.
                        MidBgManager.getInstance().MidBgQueue.Dequeue();
                    }
                    else
                    {
                        // The queue is ordered, so the first tile still on screen means no later
                        // tile needs recycling.
                        break;
                    }
                }
                //产生中景图片
                count = 0;
                while (count < 10)
                {
                    count++;
                    if (MidBgManager.getInstance().LastMidBg == null)
                    {
                        int[] midSize = GameServer.getMidBgSize(GameServer.sceneId);
                        // With no tile yet, the first one is centred at minus half the width,
                        // using integer halving, at Y 160. That puts its right edge at X 0.
                        Vector3 vectorMid = new Vector3(-midSize[0] / 2, 160, 0);

                        MidBgManager.getInstance().LastMidBg = GameServer.createMidBg(GameServer.sceneId, vectorMid);
                    }
                    MidBg lastMidBg = MidBgManager.getInstance().LastMidBg;
                    float lastMidBgX = baseBgLocalPos.x + lastMidBg.GameObject.transform.localPosition.x;
                    // Tiles keep being appended while the last tile's X is not past the right
                    // border plus the camera X.
                    if (lastMidBgX <= MidBgConstant.right_Border + Camera.main.transform.localPosition.x)
                    {
                        int[] sizeArr = GameServer.getMidBgSize(GameServer.sceneId);
                        Queue toMidBgQueue = (Queue)MidBgManager.getInstance().IdleMidBgQueue[GameServer.sceneId];
                        if (toMidBgQueue == null)
                        {
                            toMidBgQueue = new Queue();
                            MidBgManager.getInstance().IdleMidBgQueue.Add(GameServer.sceneId, toMidBgQueue);
                        }
                        Vector3 ver = new Vector3();
                        Vector3 vector = MidBgManager.getInstance().getLastMidBgLocalPosition();
                        // The new centre is the last centre plus half the new width plus half the
                        // last width, minus 1. The tiles overlap by one unit. For example, two
                        // 512-wide tiles with the last at 0 give 0 + 256 + 256 - 1 = 511.
                        ver.x = vector.x + sizeArr[0] / 2 + GameServer.getMidBgSize(lastMidBg.Type)[0] / 2 - 1;
                        ver.y = vector.y;
                        ver.z = vector.z;

                        if (toMidBgQueue.Count > 0)
                        {
                            MidBg toMidBg = (MidBg)toMidBgQueue.Dequeue();
                            toMidBg.GameObject.SetActive(true);
                            GameServer.addGameObject(MidBgManager.getInstance().MidBgParentGameObject, toMidBg.GameObject, ver, new Vector3(1, 1, 1));
                            int[] sArr = GameServer.getMidBgSize(toMidBg.Type);
                        
                            // A reused tile is rescaled to its own type's width and height after
                            // it is placed.
                            toMidBg.GameObject.transform.localScale = new Vector3(sArr[0], sArr[1],1);                            
                            MidBgManager.getInstance().LastMidBg = toMidBg;
                            MidBgManager.getInstance().MidBgQueue.Enqueue(toMidBg);
                        }
                        else
                        {
                            MidBgManager.getInstance().LastMidBg=GameServer.createMidBg(GameServer.sceneId, ver);
                        }
                        


                    }
                }

            }
            catch (Exception e)
            {
                Debug.Log("exception|" + e);
            }
        }
    }
}
