using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;


namespace Assets.scripts.com.sellelio.pk.thread
{
    /// <summary>
    /// Places sky-stage roads and enemies from level data relative to the camera, and pools the
    /// ones left behind.
    /// </summary>
    class SkyThead
    {
    	/// <summary>
    	/// Re-entry guard: cleared on entry and restored when the three passes end, even by an
    	/// exception, so an overlapping call returns without doing any work.
    	/// </summary>
    	public static bool flag=true;
        
     	public static void execute()
        {
        	if(flag)
        	{
        		flag=false;
        		try {
        		int num=0;
	    		// Each pass retires at most one road and one enemy, and only from the front of
	    		// each queue, which holds objects in the order they were placed.
	    		while(num<10)
    			{
		    		num++;
	                if (SkyManager.getInstance().RoadQueue.Count > 0)
	                {
	                    Road proad = (Road)SkyManager.getInstance().RoadQueue.Peek();
	                    if (proad != null)
	                    {
	                        Vector3 vector = proad.GameObject.transform.localPosition;
	                        // Camera x minus container x gives the camera's position in container
	                        // space. With camera 3000 and container 0, roads left of 2500 are
	                        // retired.
	                        if (Camera.main.transform.localPosition.x - ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x - 500 > vector.x)
	                        {
	                            // All sky roads share idle pool key 3, and the placing loop below
	                            // takes roads from the same key.
	                            Queue queue = (Queue)SkyManager.getInstance().IdleRoadMap[3];
	                            if (queue == null)
	                            {
	                                queue = new Queue();
	                                SkyManager.getInstance().IdleRoadMap.Add(3, queue);
	                            }
	                            queue.Enqueue(proad);
	                            proad.GameObject.SetActive(false);
	                            SkyManager.getInstance().RoadQueue.Dequeue();
	                        }
	                    }
	                }
	                if (SkyManager.getInstance().EnemyQueue.Count > 0)
	                {
	                    Enemy tenemy = (Enemy)SkyManager.getInstance().EnemyQueue.Peek();
	                    if (tenemy != null)
	                    {
	                        Vector3 vector2 = tenemy.GameObject.transform.localPosition;
	                        // Enemies use a wider 960 margin, so at camera 3000 those left of 2040
	                        // are pooled by type.
	                        if (Camera.main.transform.localPosition.x - ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x - 960 > vector2.x)
	                        {
	                            Queue queue2 = (Queue)EnemyManager.getInstance().IdleEnemyHashtable[tenemy.Type];
	                            if (queue2 == null)
	                            {
	                                queue2 = new Queue();
	                                EnemyManager.getInstance().IdleEnemyHashtable.Add(tenemy.Type, queue2);
	                            }
	                            queue2.Enqueue(tenemy);
	                            tenemy.GameObject.SetActive(false);
	                            SkyManager.getInstance().EnemyQueue.Dequeue();
	                        }
	                    }
	                }
	            }

	            num = 0;
	            while (num < 10)
	            {
	            	num++;
	                List<EnemyNode> list = (List<EnemyNode>)SkyManager.getInstance().EnemyNodeMap[ResourceCache.getInstance().SkyMapType];
	                // Falling below -320, or passing the last enemy node's X, ends the stage.
	                if ((PlayerCache.getInstance().Player.GameObject.transform.localPosition.y < -320f) || (Camera.main.transform.localPosition.x + PlayerCache.getInstance().Player.GameObject.transform.localPosition.x) > (ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x + list[list.Count - 1].X))
	                {
	                    // InSkySceneIng makes the return to the main scene start only once, and a
	                    // paused stage or a dead player does not start it.
	                    if (GameServer.InSkyScene && !SkyManager.getInstance().IsPause && !GameServer.InSkySceneIng && !PlayerCache.getInstance().Player.IsDead)
	                    {
	                        UIDisplay.Instance.mUI_Button.SetActive(false);
	                        GameServer.InSkySceneIng = true;
	                        ResourceCache.getInstance().GlobalObject.GetComponent<Global>().DelayToMainScene();
	                    }
	                    break;
	                }
	                // Every enemy node is already placed, so there is nothing left to spawn.
	                if (ResourceCache.getInstance().SkyEnemyConfigID > (list.Count - 1))
	                {
	                    break;
	                }
	                EnemyNode node = list[ResourceCache.getInstance().SkyEnemyConfigID];

	                // Spawns every node up to 960 ahead of the camera, so nodes below 3960 at
	                // camera 3000. The ID check ends the loop at the list end, because node stops
	                // advancing there.
	                while (((Camera.main.transform.localPosition.x - ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x) + 960f) > node.X && ResourceCache.getInstance().SkyEnemyConfigID < list.Count)
	                {
	                    Queue queue3 = (Queue)EnemyManager.getInstance().IdleEnemyHashtable[node.Type];
	                    if (queue3 == null)
	                    {
	                        queue3 = new Queue();
	                        EnemyManager.getInstance().IdleEnemyHashtable.Add(node.Type, queue3);
	                    }
	                    Enemy enemy;
	                    if (queue3.Count > 0)
	                    {
	                        enemy = (Enemy)queue3.Dequeue();
	                        enemy.GameObject.SetActive(true);
	                    }
	                    else
	                    {
	                        enemy = EnemyManager.getInstance().CreateNewEnemy(node);
	                    }
	                    EnemyManager.getInstance().SetEnemyPosition(enemy, node, 2);
	                    SkyManager.getInstance().EnemyQueue.Enqueue(enemy);
	                    ResourceCache.getInstance().SkyEnemyConfigID++;
	                    if (ResourceCache.getInstance().SkyEnemyConfigID < list.Count)
	                    {
	                        node = list[ResourceCache.getInstance().SkyEnemyConfigID];
	                    }
	                }
	            }

	            num = 0;

	            while (num < 10)
	            {
	            	num++;

	                List<RoadNode> list2 = (List<RoadNode>)SkyManager.getInstance().RoadNodeMap[ResourceCache.getInstance().SkyMapType];
	                if (ResourceCache.getInstance().SkyRoadConfigID > (list2.Count - 1))
	                {
	                    break;
	                }
	                RoadNode node3 = list2[ResourceCache.getInstance().SkyRoadConfigID];

	                // Roads are placed up to and including 1200 ahead, so X up to 4200 at camera
	                // 3000.
	                while ((((Camera.main.transform.localPosition.x - ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x) + 1200f) >= node3.X) && ResourceCache.getInstance().SkyRoadConfigID < list2.Count)
	                {
	                    Queue queue4 = (Queue)SkyManager.getInstance().IdleRoadMap[3];
	                    if (queue4 == null)
	                    {
	                        queue4 = new Queue();
	                        SkyManager.getInstance().IdleRoadMap.Add(3, queue4);
	                    }
	                    Road road2;
	                    if (queue4.Count > 0)
	                    {
	                        road2 = (Road)queue4.Dequeue();
	                        road2.GameObject.SetActive(true);
	                    }
	                    else
	                    {
	                        road2 = GameServer.createSkyRoad();
	                    }
	                    Vector3 vector3 = new Vector3((float)node3.X, (float)node3.Y, 0);
	                    GameServer.addGameObject(ResourceCache.getInstance().SkyRoadGameObject, road2.GameObject, vector3, new Vector3(1f, 1f, 1f));
	                    SkyManager.getInstance().RoadQueue.Enqueue(road2);
	                    // Depth follows the road's index, so later roads draw over earlier ones.
	                    road2.GameObject.transform.GetChild(0).GetComponent<UISprite>().depth = ResourceCache.getInstance().SkyRoadConfigID;
	                    ResourceCache.getInstance().SkyRoadConfigID++;
	                    if (ResourceCache.getInstance().SkyRoadConfigID < list2.Count)
	                    {
	                        node3 = list2[ResourceCache.getInstance().SkyRoadConfigID];
	                    }
	                }
	            }
	            } finally {
	            flag = true;
	            }
        	}
        }
        
    }
}
