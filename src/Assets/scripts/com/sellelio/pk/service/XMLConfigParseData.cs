/*
 * Reads the level layout from XML/worldData.xml into the building, enemy and sky managers. For
 * each of four map variants, CONFIG_A to CONFIG_D (slots 0 to 3), it turns every BUILDING and
 * ENEMY entry into a node array and records where the repeating part of that array starts. SKY
 * sections are then sorted by entry type into per-section enemy and road lists. BuildingThread and
 * EnemyThread index the arrays filled here, so this must run before they do.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.core;
using Assets.scripts.com.sellelio.pk.manager;

namespace Assets.scripts.com.sellelio.pk.service
{
	public class XMLConfigParseData
	{
		
		/* 关卡数据  */
		private static XmlDocument xmlConfig = null;
		
		public static void  loadXmlConfig()
		{
			xmlConfig = XMLManager.loadXML("XML/worldData.xml");
			GameServer.ResetSceneDistance();
			
			XmlNodeList list;
			string[] str;
			XmlNode configNode;
			string SELECT_STR = null;
			
			// j selects the map variant and is the slot index used in BuildNodeList, EnemyNodeList
			// and both LoopStartID arrays.
			for (int j = 0; j < 4; j++) {
				switch (j) {
				case 0:
					SELECT_STR = "CONFIG_A/OBJECT_PROPERTY";
					break;
				case 1:
					SELECT_STR = "CONFIG_B/OBJECT_PROPERTY";
					break;
				case 2:
					SELECT_STR = "CONFIG_C/OBJECT_PROPERTY";
					break;
				default:
					SELECT_STR = "CONFIG_D/OBJECT_PROPERTY";
					break;
				}
				
				//初始化建筑物数据
				
				configNode = xmlConfig.SelectSingleNode("CONFIG_INFO/BUILDING");
				list = configNode.SelectNodes(SELECT_STR);
				
				BuildingManager.getInstance().BuildNodeList[j] = new BuildNode[list.Count];
				BuildNode node = null;
				for (int i = 0; i < list.Count; i++) {
					// Each entry is text "x_y_type"; for example "73500_200_4" gives X 73500, Y
					// 200 and type 4. A missing part or non-numeric text throws and ends the whole
					// load.
					str = list[i].InnerText.Split('_');
					node = new BuildNode();
					node.X = int.Parse(str[0]);
					node.Y = int.Parse(str[1]);
					node.BuildType = int.Parse(str[2]);
					BuildingManager.getInstance().BuildNodeList[j][i] = node;
					// The loop start is the first index whose X is above 72000, and the == 0 test
					// keeps that first match. If no entry passes 72000, the slot keeps its earlier
					// value. In that case wrapping restarts from that index, which is index 0 if
					// the slot was never set.
					if (node.X > 72000 && BuildingManager.getInstance().BuildLoopStartID[j] == 0) {
						BuildingManager.getInstance().BuildLoopStartID[j] = i;
					}
				}
				
				//初始化敌机数据
				
				configNode = xmlConfig.SelectSingleNode("CONFIG_INFO/ENEMY");
				list = configNode.SelectNodes(SELECT_STR);
				
				EnemyManager.getInstance().EnemyNodeList[j] = new EnemyNode[list.Count];
				EnemyNode enemyNode;
				for (int i = 0; i < list.Count; i++) {
					str = list[i].InnerText.Split('_');
					enemyNode = new EnemyNode();
					enemyNode.X = int.Parse(str[0]);
					enemyNode.Y = int.Parse(str[1]);
					enemyNode.Type = int.Parse(str[2]);
					EnemyManager.getInstance().EnemyNodeList[j][i] = enemyNode;
					// Enemy nodes follow the same loop-start rule as buildings.
					if (enemyNode.X > 72000 && EnemyManager.getInstance().EnemyLoopStartID[j] == 0) {
						EnemyManager.getInstance().EnemyLoopStartID[j] = i;
					}
				}
			}
			
			//初始化云层 
			
			list = xmlConfig.SelectNodes("CONFIG_INFO/SKY");
			
			// i is the position of the SKY section and becomes the key into SkyManager's
			// EnemyNodeMap and RoadNodeMap.
			for (int i = 0; i < list.Count; i++) {
				
				XmlNodeList cloudList = list[i].SelectNodes ("OBJECT_PROPERTY");
				
				for (int j = 0; j < cloudList.Count; j++) {
					XmlNode element = cloudList [j];
					
					str = element.InnerText.Split ('_');
					int type = int.Parse (str [2]);
					
					EnemyNode node;
					List<EnemyNode> enemyNodeList;
					// Only the six listed enemy types go to the enemy list and type 1 goes to the
					// road list. Any other type is skipped.
					if(type == EnemyConstant.Enemy_AattA || type == EnemyConstant.Enemy_AattB || type == EnemyConstant.Enemy_AattC || type == EnemyConstant.Enemy_AnorA || type == EnemyConstant.Enemy_AnorB || type == EnemyConstant.Enemy_AnorC){
						node = new EnemyNode();
						node.X = int.Parse(str[0]);
						node.Y = int.Parse(str[1]);
						node.Type = type;
						enemyNodeList = null;
						
						// A section's list is created with its first matching entry, so a section
						// with no matching entries gets no key.
						if(SkyManager.getInstance().EnemyNodeMap.Contains(i)){
							enemyNodeList = (List< EnemyNode>)SkyManager.getInstance().EnemyNodeMap[i];
						}else{
							enemyNodeList = new List< EnemyNode>();
							SkyManager.getInstance().EnemyNodeMap.Add(i, enemyNodeList);
						}
						enemyNodeList.Add(node);
					}else if(type == 1){
						RoadNode roadNode = new RoadNode();
						roadNode.X = int.Parse(str[0]);
						roadNode.Y = int.Parse(str[1]);
						roadNode.Type = type;
						List< RoadNode>roadNodeList = null;
						
						if(SkyManager.getInstance().RoadNodeMap.Contains(i)){
							roadNodeList = (List< RoadNode>)SkyManager.getInstance().RoadNodeMap[i];
						}else{
							roadNodeList = new List< RoadNode>();
							SkyManager.getInstance().RoadNodeMap.Add(i, roadNodeList);
						}
						roadNodeList.Add(roadNode);
					}
				}
			}
		}
	}
}
