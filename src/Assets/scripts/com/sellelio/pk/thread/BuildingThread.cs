/*
 * Recycles scrolling buildings around the camera each time execute is called. Buildings that have
 * passed the left edge are deactivated and parked in an idle pool keyed first by scene and then by
 * building type. New ones are placed from the current map's node list until its next node lies
 * beyond the right edge. BuildingQueue holds active buildings in placement order. ResourceCache's
 * BuildConfigID and BuildOutLength track the next node and the offset added each time the list
 * wraps. Removal runs before adding so that freed buildings can be reused in the same call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.scripts.com.sellelio.pk.cache;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.service;

namespace Assets.scripts.com.sellelio.pk.thread
{
	/// <summary>
	/// Class off BuildingThread.
	/// </summary>
	class BuildingThread:MonoBehaviour
	{
		/// <summary>
		/// Guards against re-entry. It is set back to true on both normal exit and exception, so
		/// one failure does not block later calls.
		/// </summary>
		private static bool flag = true;
		
		public static void  execute()
		{
			try
			{
				if (flag)
				{
					flag = false;
					removeScreenLeftBuildings();
					addScreenRightBuildings();
					flag = true;
				}
			}
			catch (Exception e)
			{
				Debug.LogError("EnemyThread err|"+e);
				flag = true;
			}
		}
		
		/// <summary>
		/// 移除左边建筑物
		/// </summary>
		private static void  removeScreenLeftBuildings()
		{
			// At most 10 buildings are recycled per call; any further ones wait for later calls.
			int count = 0;
			while (count < 10)
			{
				count++;
				//限制出队个数为10个
				
				if (BuildingManager.getInstance().BuildingQueue.Count <= 0)
				{
					break;
				}
				Building building = (Building) BuildingManager.getInstance().BuildingQueue.Peek();
				if (building == null)
				{
					break;
				}
				
				// Only the front of the queue is tested, and the loop stops at the first building
				// still on screen. Example: camera x 1000 gives a limit of 300, so a front
				// building at 250 is recycled and one at 320 ends the loop.
				if (building.GameObject.transform.localPosition.x < -700f + Camera.main.transform.localPosition.x)
				{
					
					//进空闲缓存池
					Hashtable sceneIdleBuildingList = (Hashtable) BuildingManager.getInstance().IdleBuildingHashtable[GameServer.sceneId];
					if (sceneIdleBuildingList == null)
					{
						sceneIdleBuildingList = new Hashtable();
						BuildingManager.getInstance().IdleBuildingHashtable.Add(GameServer.sceneId, sceneIdleBuildingList);
					}
					
					Queue idleBuildingList = (Queue) sceneIdleBuildingList[building.Type];
					if (idleBuildingList == null)
					{
						idleBuildingList = new Queue();
						sceneIdleBuildingList.Add(building.Type, idleBuildingList);
					}
					
					building.GameObject.SetActive(false);
					idleBuildingList.Enqueue(building);
					
					//出队
					BuildingManager.getInstance().BuildingQueue.Dequeue();
				}
				else
				{
					break;
				}
			}
		}
		
		/// <summary>
		/// 添加右边的建筑物
		/// </summary>
		private static void  addScreenRightBuildings()
		{
			BuildNode node = BuildingManager.getInstance().BuildNodeList[ResourceCache.getInstance().GameMapType][ResourceCache.getInstance().BuildConfigID];
			// The next node, shifted by BuildOutLength, is compared with camera x plus 2800.
			// Example: node X 73000, offset 0 and camera 70500 give 73000 < 73300, so the node is
			// placed and the following node is checked.
			while (node.X + ResourceCache.getInstance().BuildOutLength < Camera.main.transform.localPosition.x + 2800f)
			{
				
				//进空闲缓存池
				Hashtable sceneIdleBuildingList = (Hashtable) BuildingManager.getInstance().IdleBuildingHashtable[GameServer.sceneId];
				if (sceneIdleBuildingList == null)
				{
					sceneIdleBuildingList = new Hashtable();
					BuildingManager.getInstance().IdleBuildingHashtable.Add(GameServer.sceneId, sceneIdleBuildingList);
				}
				
				Queue idleBuildingList = (Queue) sceneIdleBuildingList[node.BuildType];
				if (idleBuildingList == null)
				{
					idleBuildingList = new Queue();
					sceneIdleBuildingList.Add(node.BuildType, idleBuildingList);
				}
				
				Building building;
				
				// A pooled building of the same scene and type is reused first. A new one is
				// created only when that pool is empty.
				if (idleBuildingList.Count > 0)
				{
					//说明有  直接取
					building = (Building) idleBuildingList.Dequeue();
					building.GameObject.SetActive(true);
				}
				else
				{
					building = BuildingManager.getInstance().CreateNewBuilding(GameServer.sceneId, node);
				}
				
				BuildingManager.getInstance().SetBuildingPosition(building, node.X, node.Y);
				
				//设置最后一个建筑物属性
				BuildingManager.getInstance().LastBuilding = building;
				
				BuildingManager.getInstance().BuildingQueue.Enqueue(building);
				
				//一定注意的是：只能放在while循环的最后处理，  因为后面for判断还要使用到。
				ResourceCache.getInstance().BuildConfigID++;
				// Past the last node the index wraps to the loop start instead of 0, and the
				// offset grows by CONFIG_LOOP_LENGTH. Example: with 50 nodes and loop start 40 the
				// order is 48, 49, 40, 41, and the offset rises once.
				if (ResourceCache.getInstance().BuildConfigID == BuildingManager.getInstance().BuildNodeList[ResourceCache.getInstance().GameMapType].Length)
				{
					ResourceCache.getInstance().BuildConfigID = BuildingManager.getInstance().BuildLoopStartID[ResourceCache.getInstance().GameMapType];
					ResourceCache.getInstance().BuildOutLength += Constant.CONFIG_LOOP_LENGTH;
				}
				
				node = BuildingManager.getInstance().BuildNodeList[ResourceCache.getInstance().GameMapType][ResourceCache.getInstance().BuildConfigID];
			}
		}
	}
}
