/*
 * Each call runs three passes over the sky stage, each capped at ten iterations: it first recycles
 * the oldest road and enemy once they fall far enough behind the camera, then spawns enemies from
 * the current map's enemy node list, then spawns roads from its road node list. The passes share
 * SkyManager's live queues, the idle pools in SkyManager.IdleRoadMap and
 * EnemyManager.IdleEnemyHashtable, and the SkyEnemyConfigID and SkyRoadConfigID cursors in
 * ResourceCache, which persist between calls so that each node is spawned once. Recycled objects
 * are deactivated into a pool and reactivated by the spawn passes before new ones are created. The
 * enemy pass also detects the stage's end and starts the return to the main scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.service;


namespace Assets.scripts.com.sellelio.pk.thread
{
    class SkyThead
    {
    	/// <summary>
    	/// Re-entry guard: cleared on entry and restored when the three passes end, even by an
    	/// exception, so an overlapping call returns without doing any work.
    	/// </summary>
    	public static bool flag=true;
        
     	/// <summary>
     	/// Does all of its work only when flag is set; every position test measures the camera's x
     	/// relative to the SkyEnemyGameObject container's x.
     	/// </summary>
     	public static void execute()
        {
        	if(flag)
        	{
        		flag=false;
        		try {
        		// The ten-iteration cap limits each pass, so a large backlog is handled over
        		// several calls.
        		int count=0;
	    		while(count<10)
    			{
		    		count++;
	                // Only the front of each queue is tested, so each iteration recycles at most
	                // one road and one enemy.
	                if (SkyManager.getInstance().RoadQueue.Count > 0)
	                {
	                    Road firstRoad = (Road)SkyManager.getInstance().RoadQueue.Peek();
	                    if (firstRoad != null)
	                    {
	                        Vector3 firstRoadPos = firstRoad.GameObject.transform.localPosition;
	                        // A road is recycled once it is more than 500 left of the camera.
	                        // Example: camera 3000, container 0, road at 2400 gives 2500 > 2400,
	                        // so it is recycled.
	                        if (Camera.main.transform.localPosition.x - ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x - 500 > firstRoadPos.x)
	                        {
	                            // The road pool is created on first use under the key
	                            // Constant.scene_sky, the same key the road spawn pass reads.
	                            Queue toIdleRoadQueue = (Queue)SkyManager.getInstance().IdleRoadMap[Constant.scene_sky];
	                            if (toIdleRoadQueue == null)
	                            {
	                                toIdleRoadQueue = new Queue();
	                                SkyManager.getInstance().IdleRoadMap.Add(Constant.scene_sky, toIdleRoadQueue);
	                            }
	                            toIdleRoadQueue.Enqueue(firstRoad);
	                            firstRoad.GameObject.SetActive(false);
	                            SkyManager.getInstance().RoadQueue.Dequeue();
	                        }
	                    }
	                }
	                if (SkyManager.getInstance().EnemyQueue.Count > 0)
	                {
	                    Enemy firstEnemy = (Enemy)SkyManager.getInstance().EnemyQueue.Peek();
	                    if (firstEnemy != null)
	                    {
	                        Vector3 firstEnemyPos = firstEnemy.GameObject.transform.localPosition;
	                        // Enemies use a wider margin of 960 before being recycled.
	                        if (Camera.main.transform.localPosition.x - ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x - 960 > firstEnemyPos.x)
	                        {
	                            // The enemy pool is keyed by enemy Type, so a reused enemy always
	                            // matches the type a node asks for.
	                            Queue idleEnemyList = (Queue)EnemyManager.getInstance().IdleEnemyHashtable[firstEnemy.Type];
	                            if (idleEnemyList == null)
	                            {
	                                idleEnemyList = new Queue();
	                                EnemyManager.getInstance().IdleEnemyHashtable.Add(firstEnemy.Type, idleEnemyList);
	                            }
	                            idleEnemyList.Enqueue(firstEnemy);
	                            firstEnemy.GameObject.SetActive(false);
	                            SkyManager.getInstance().EnemyQueue.Dequeue();
	                        }
	                    }
	                }
	            }

	            count = 0;
	            while (count < 10)
	            {
	            	count++;
	                // SkyEnemyConfigID indexes the next node to spawn in this list.
	                List<EnemyNode> enemyNodes = (List<EnemyNode>)SkyManager.getInstance().EnemyNodeMap[ResourceCache.getInstance().SkyMapType];
	                // The stage ends when the player drops below -320 or moves past the x of the
	                // last enemy node.
	                if ((PlayerCache.getInstance().Player.GameObject.transform.localPosition.y < -320f) || (Camera.main.transform.localPosition.x + PlayerCache.getInstance().Player.GameObject.transform.localPosition.x) > (ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x + enemyNodes[enemyNodes.Count - 1].X))
	                {
	                    // InSkySceneIng makes the return to the main scene start only once, and a
	                    // paused stage or a dead player does not start it.
	                    if (GameServer.InSkyScene && !SkyManager.getInstance().IsPause && !GameServer.InSkySceneIng && !PlayerCache.getInstance().Player.IsDead)
	                    {
	                        UIDisplay.Instance.mUI_Button.SetActive(false);
	                        GameServer.InSkySceneIng = true;
	                        ResourceCache.getInstance().GlobalObject.GetComponent<Global>().DelayToMainScene();
	                    }
	                    // The pass stops here whether or not the return was started.
	                    break;
	                }
	                // Every enemy node has already been spawned.
	                if (ResourceCache.getInstance().SkyEnemyConfigID > (enemyNodes.Count - 1))
	                {
	                    break;
	                }
	                EnemyNode node = enemyNodes[ResourceCache.getInstance().SkyEnemyConfigID];

	                // Spawns every node whose x lies less than 960 ahead of the camera. Example:
	                // camera 1000, container 0, nodes at 1500 and 2100 gives 1960 > 1500 (spawned)
	                // and 1960 > 2100 false (loop stops). After the last node the cursor equals
	                // Count and the second condition ends the loop.
	                while (((Camera.main.transform.localPosition.x - ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x) + 960f) > node.X && ResourceCache.getInstance().SkyEnemyConfigID < enemyNodes.Count)
	                {
	                    Queue idleEnemyList = (Queue)EnemyManager.getInstance().IdleEnemyHashtable[node.Type];
	                    if (idleEnemyList == null)
	                    {
	                        idleEnemyList = new Queue();
	                        EnemyManager.getInstance().IdleEnemyHashtable.Add(node.Type, idleEnemyList);
	                    }
	                    Enemy enemy;
	                    // A pooled enemy of the node's type is reactivated first; a new one is
	                    // created only when the pool is empty.
	                    if (idleEnemyList.Count > 0)
	                    {
	                        enemy = (Enemy)idleEnemyList.Dequeue();
	                        enemy.GameObject.SetActive(true);
	                    }
	                    else
	                    {
	                        enemy = EnemyManager.getInstance().CreateNewEnemy(node);
	                    }
	                    // The enemy is placed from its node before it joins the live queue that
	                    // the recycle pass reads.
	                    EnemyManager.getInstance().SetEnemyPosition(enemy, node, Constant.sky_scene);
	                    SkyManager.getInstance().EnemyQueue.Enqueue(enemy);
	                    ResourceCache.getInstance().SkyEnemyConfigID++;
	                    // The node is advanced only while the cursor is in range, to avoid
	                    // indexing past the end.
	                    if (ResourceCache.getInstance().SkyEnemyConfigID < enemyNodes.Count)
	                    {
	                        node = enemyNodes[ResourceCache.getInstance().SkyEnemyConfigID];
	                    }
	                }
	            }

	            count = 0;

	            while (count < 10)
	            {
	            	count++;

	                List<RoadNode> roadNodes = (List<RoadNode>)SkyManager.getInstance().RoadNodeMap[ResourceCache.getInstance().SkyMapType];
	                if (ResourceCache.getInstance().SkyRoadConfigID > (roadNodes.Count - 1))
	                {
	                    break;
	                }
	                RoadNode roadNode = roadNodes[ResourceCache.getInstance().SkyRoadConfigID];

	                // Roads are spawned up to 1200 ahead of the camera, a margin larger than the
	                // 500 used to recycle them.
	                while ((((Camera.main.transform.localPosition.x - ResourceCache.getInstance().SkyEnemyGameObject.transform.localPosition.x) + 1200f) >= roadNode.X) && ResourceCache.getInstance().SkyRoadConfigID < roadNodes.Count)
	                {
	                    Queue toIdleRoadQueue = (Queue)SkyManager.getInstance().IdleRoadMap[Constant.scene_sky];
	                    if (toIdleRoadQueue == null)
	                    {
	                        toIdleRoadQueue = new Queue();
	                        SkyManager.getInstance().IdleRoadMap.Add(Constant.scene_sky, toIdleRoadQueue);
	                    }
	                    Road road;
	                    // A pooled road is reactivated first; a new sky road is created only when
	                    // the pool is empty.
	                    if (toIdleRoadQueue.Count > 0)
	                    {
	                        road = (Road)toIdleRoadQueue.Dequeue();
	                        road.GameObject.SetActive(true);
	                    }
	                    else
	                    {
	                        road = GameServer.createSkyRoad();
	                    }
	                    GameServer.addGameObject(ResourceCache.getInstance().SkyRoadGameObject, road.GameObject, new Vector3(roadNode.X, roadNode.Y, 0), new Vector3(1f, 1f, 1f));
	                    SkyManager.getInstance().RoadQueue.Enqueue(road);
	                    // The sprite depth is set to the node index, so each later road has a
	                    // higher depth than the roads spawned before it.
	                    road.GameObject.transform.GetChild(0).GetComponent<UISprite>().depth = ResourceCache.getInstance().SkyRoadConfigID;
	                    ResourceCache.getInstance().SkyRoadConfigID++;
	                    if (ResourceCache.getInstance().SkyRoadConfigID < roadNodes.Count)
	                    {
	                        roadNode = roadNodes[ResourceCache.getInstance().SkyRoadConfigID];
	                    }
	                }
	            }
	            } finally {
	            // Restoring flag here lets the next call run even after an exception.
	            flag = true;
	            }
        	}
        }
        
    }
}
