/*
 * Does for enemies what BuildingThread does for buildings. Each execute call parks enemies that
 * have left the screen on the left in an idle pool, then spawns nodes from the current map's enemy
 * list up to the right border. The idle pool here is keyed only by enemy type, not by scene, and
 * both borders come from EnemyConstant. EnemyQueue, EnemyConfigID and EnemyOutLength play the same
 * roles as their building counterparts.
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
	/// Class off EnemyThread.
	/// </summary>
	class EnemyThread:MonoBehaviour
	{
		/// <summary>
		/// Re-entry guard. The catch block restores it so that one exception does not block later
		/// calls.
		/// </summary>
		private static bool flag = true;
		
		public static void  execute()
		{
			try
			{
				if (flag)
				{
					flag = false;
					removeScreenLeftEnemy();
					addScreenRightEnemy();
					flag = true;
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError("EnemyThread err|"+e);
				flag = true;
			}
			
		}
		
		/// <summary>
		/// 移除左边敌机
		/// </summary>
		private static void  removeScreenLeftEnemy()
		{
			// Caps recycling at 10 enemies per call.
			int count = 0;
			while (count < 10)
			{
				count++;
				//限制出队个数为10个
				
				if (EnemyManager.getInstance().EnemyQueue.Count <= 0)
				{
					break;
				}
				Enemy enemy = (Enemy) EnemyManager.getInstance().EnemyQueue.Peek();
				if (enemy == null)
				{
					break;
				}
				
				// Only the queue front is tested. The first enemy still right of camera x plus
				// left_Border ends the pass, even if enemies behind it are further left.
				if (enemy.GameObject.transform.localPosition.x < EnemyConstant.left_Border + Camera.main.transform.localPosition.x)
				{
					//进空闲缓存池
					Queue idleEnemyList = (Queue) EnemyManager.getInstance().IdleEnemyHashtable[enemy.Type];
					if (idleEnemyList == null)
					{
						idleEnemyList = new Queue();
						EnemyManager.getInstance().IdleEnemyHashtable.Add(enemy.Type, idleEnemyList);
					}
					enemy.GameObject.SetActive(false);
					
					idleEnemyList.Enqueue(enemy);
					
					//出队
					EnemyManager.getInstance().EnemyQueue.Dequeue();
				}
				else
				{
					break;
				}
			}
		}
		
		/// <summary>
		/// 添加右边的敌机
		/// </summary>
		private static void  addScreenRightEnemy()
		{
			EnemyNode node = EnemyManager.getInstance().EnemyNodeList[ResourceCache.getInstance().GameMapType][ResourceCache.getInstance().EnemyConfigID];
			// Spawning continues while the next node, shifted by the accumulated loop offset, is
			// left of camera x plus right_Border. Each pass advances EnemyConfigID, so the loop
			// ends once a node lies beyond that border.
			while (node.X + ResourceCache.getInstance().EnemyOutLength < Camera.main.transform.localPosition.x + EnemyConstant.right_Border)
			{
				
				//进空闲缓存池
				Queue idleEnemyList = (Queue) EnemyManager.getInstance().IdleEnemyHashtable[node.Type];
				if (idleEnemyList == null)
				{
					idleEnemyList = new Queue();
					EnemyManager.getInstance().IdleEnemyHashtable.Add(node.Type, idleEnemyList);
				}
				
				Enemy enemy;
				
				// A pooled enemy of the node's type is reused and reactivated when one exists;
				// otherwise a new one is created.
				if (idleEnemyList.Count > 0)
				{
					//说明有  直接取
					enemy = (Enemy) idleEnemyList.Dequeue();
					enemy.GameObject.SetActive(true);
				}
				else
				{
					enemy = EnemyManager.getInstance().CreateNewEnemy(node);
				}
				
				EnemyManager.getInstance().SetEnemyPosition(enemy, node, Constant.main_scene);
				
				//设置最后一个敌机属性
				EnemyManager.getInstance().LastEnemy = enemy;
				
				
				EnemyManager.getInstance().EnemyQueue.Enqueue(enemy);
				
				//一定注意的是：只能放在while循环的最后处理，  因为后面for判断还要使用到。
				ResourceCache.getInstance().EnemyConfigID++;
				// The index wraps to EnemyLoopStartID rather than 0, and CONFIG_LOOP_LENGTH is
				// added to the offset, so the tail of the list repeats further along.
				if (ResourceCache.getInstance().EnemyConfigID == EnemyManager.getInstance().EnemyNodeList[ResourceCache.getInstance().GameMapType].Length)
				{
					ResourceCache.getInstance().EnemyConfigID = EnemyManager.getInstance().EnemyLoopStartID[ResourceCache.getInstance().GameMapType];
					ResourceCache.getInstance().EnemyOutLength += Constant.CONFIG_LOOP_LENGTH;
				}
				
				node = EnemyManager.getInstance().EnemyNodeList[ResourceCache.getInstance().GameMapType][ResourceCache.getInstance().EnemyConfigID];
			}
		}
	}
}
