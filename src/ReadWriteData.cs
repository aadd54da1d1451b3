/*
 * Keeps the player's save data in Data.xml under Application.persistentDataPath: a rank table,
 * role values and honour entries. ReadFile creates a default file when none exists and loads it
 * into the shared static xmlDoc. It then brings older files up to the current FILEID and copies
 * the contents into RankInfo, RoleInfo and HonourInfo. The WriteFile overloads edit xmlDoc in
 * place and save the whole document, so ReadFile must run first or their node lookups find
 * nothing.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using Assets.scripts.com.sellelio.pk.service;

public class ReadWriteData : MonoBehaviour {
	
	/// <summary>
	/// Number of honour slots, Honour0 to Honour29.
	/// </summary>
	private const int HonourNum = 30;
	/// <summary>
	/// Number of role slots. Each slot gets RoleType, Ability, Skill and UseSkill entries, and all
	/// but the last also get a Prop entry.
	/// </summary>
	private const int M = 4;
	/// <summary>
	/// Value written into FILEID. A file holding any other value is migrated on load.
	/// </summary>
	private const string FileID = "test0002";
	
	/// <summary>
	/// Single document shared by every method; each OpenFile call reloads its contents from disk.
	/// </summary>
	private static XmlDocument xmlDoc = new XmlDocument ();
	
	/// <summary>
	/// Filled by ReadFile and written back by WriteFile(); the list index becomes the RankN element
	/// name.
	/// </summary>
	public static List<RankInformation> RankInfo = new List<RankInformation> ();
	public static Dictionary<string, string> RoleInfo = new Dictionary<string, string> ();
	public static Dictionary<string, string> HonourInfo = new Dictionary<string, string> ();
	
	public static void ReadFile () {
		// On first run the default document is built in memory and saved, and the load below then
		// reads it back like any existing file. The default has an empty RANK, Money 2000 and all
		// counters at 0.
		if (!File.Exists (Application.persistentDataPath + "/Data.xml")) {
			Directory.CreateDirectory (Application.persistentDataPath);
			xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration ("1.0", "UTF-8", null));
			XmlNode root = xmlDoc.CreateElement ("DATA");
			xmlDoc.AppendChild(root);
			
			XmlNode fileIDNode = xmlDoc.CreateElement ("FILEID");
			fileIDNode.InnerText = FileID;
			root.AppendChild (fileIDNode);
			
			XmlNode newNode = xmlDoc.CreateElement ("RANK");
			root.AppendChild (newNode);
			
			newNode = xmlDoc.CreateElement ("ROLE");
			root.AppendChild (newNode);
			
			XmlNode childNode = xmlDoc.CreateElement ("Money");
			childNode.InnerText = "2000";
			newNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("DefaultRole");
			childNode.InnerText = "0";
			newNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("KillEnemyLayer2");
			childNode.InnerText = "0";
			newNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("KillEnemyLayer3");
			childNode.InnerText = "0";
			newNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("KillEnemyAll");
			childNode.InnerText = "0";
			newNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("BeKillByEnemy_AattA");
			childNode.InnerText = "0";
			newNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("BeKillByEnemy_AattB");
			childNode.InnerText = "0";
			newNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("BeKillByEnemy_AattC");
			childNode.InnerText = "0";
			newNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("BeKillByAll");
			childNode.InnerText = "0";
			newNode.AppendChild (childNode);
			
			for (int i = 0; i < M; i++) {
				childNode = xmlDoc.CreateElement ("RoleType"+i);
				childNode.InnerText = "0";
				newNode.AppendChild (childNode);
				
				childNode = xmlDoc.CreateElement ("Ability"+i);
				childNode.InnerText = "0";
				newNode.AppendChild (childNode);
				
				childNode = xmlDoc.CreateElement ("Skill"+i);
				childNode.InnerText = "0";
				newNode.AppendChild (childNode);
				
				childNode = xmlDoc.CreateElement ("UseSkill"+i);
				childNode.InnerText = "0";
				newNode.AppendChild (childNode);
				
				// With M at 4, this writes Prop0, Prop1 and Prop2, each set to 3, but no Prop3.
				if(i != M-1){
					childNode = xmlDoc.CreateElement ("Prop"+i);
					childNode.InnerText = "3";
					newNode.AppendChild (childNode);
				}
			}

			newNode = xmlDoc.CreateElement ("HONOUR");
			root.AppendChild (newNode);
			for (int i = 0; i < HonourNum; i++) {
				childNode = xmlDoc.CreateElement ("Honour"+(i));
				childNode.InnerText = "0";
				newNode.AppendChild (childNode);
			}
			
			xmlDoc.Save (Application.persistentDataPath + "/Data.xml");
		}

		// CheckFileID closes the stream and saves whenever it changes the file, so in that case
		// the file is reopened and reloaded. Otherwise the first stream is kept and closed at the
		// end.
		FileStream fs = OpenFile();
		if(CheckFileID(fs)){
			fs = OpenFile();
		}

		XmlNode rankXmlNode = xmlDoc.SelectSingleNode ("DATA/RANK");
		XmlNode roleXmlNode = xmlDoc.SelectSingleNode ("DATA/ROLE");
		XmlNode honourXmlNode = xmlDoc.SelectSingleNode ("DATA/HONOUR");
		
		XmlNodeList childNodeList = rankXmlNode.ChildNodes;
		// Each RANK child must hold KillArmyNum and Score; a missing element or non-numeric text
		// throws.
		foreach (XmlElement element in childNodeList) {
			RankInformation rankInformation = new RankInformation ();
			rankInformation.killArmyNum = int.Parse (element.SelectSingleNode ("KillArmyNum").InnerText);
			rankInformation.score = int.Parse (element.SelectSingleNode ("Score").InnerText);
			RankInfo.Add (rankInformation);
		}
		
		childNodeList = honourXmlNode.ChildNodes;
		foreach (XmlElement element in childNodeList) {
			// Dictionary.Add throws on a repeated key. So these collections must be empty before
			// ReadFile runs, and a duplicate element name in the file also throws.
			HonourInfo.Add (element.Name, element.InnerText);
		}
		
		childNodeList = roleXmlNode.ChildNodes;
		foreach (XmlElement element in childNodeList) {
			string str = element.InnerText;
			RoleInfo.Add (element.Name, str);
		}
		
		fs.Close ();
	}
	
	/// <summary>
	/// Loads xmlDoc from the file path and returns the read stream still open, so the caller must
	/// close it.
	/// </summary>
	private static FileStream OpenFile () {
		FileStream fs = File.OpenRead (Application.persistentDataPath + "/Data.xml");
		UTF8Encoding decodeType = new UTF8Encoding (true);
		
		int size = 1024;
		
		byte[] data = new byte[size];
		StringBuilder sb = new StringBuilder ();
		
		while (fs.Read(data, 0, data.Length) > 0) {
			sb.Append(decodeType.GetString(data));
		}
		
		Debug.Log ("path|" + Application.persistentDataPath);
		xmlDoc.Load (Application.persistentDataPath + "/Data.xml");
		
		return fs;
	}
	
	/// <summary>
	/// Returns true when it had to write the file. A missing FILEID is appended without migration,
	/// while a different ID is passed to UpdateXml before being replaced. Both of these paths close
	/// the stream. A matching ID returns false and leaves the stream open.
	/// </summary>
	private static bool CheckFileID (FileStream fs) {
		XmlNode root = xmlDoc.SelectSingleNode ("DATA");
		XmlNode fileIDNode = xmlDoc.SelectSingleNode ("DATA/FILEID");
		if (fileIDNode == null) {
			fs.Close ();
			fileIDNode = xmlDoc.CreateElement ("FILEID");
			fileIDNode.InnerText = FileID;
			root.AppendChild (fileIDNode);
			xmlDoc.Save (Application.persistentDataPath + "/Data.xml");
			return true;
		} else if (fileIDNode.InnerText != FileID) {
			fs.Close ();
			UpdateXml (fileIDNode.InnerText);
			fileIDNode.InnerText = FileID;
			xmlDoc.Save (Application.persistentDataPath + "/Data.xml");
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Appends an element with text "0", the default used for counters and honours.
	/// </summary>
	private static void CreateNode (XmlNode Parentnode, string nodeName) {
		XmlNode childNode = xmlDoc.CreateElement (nodeName);
		childNode.InnerText = "0";
		Parentnode.AppendChild (childNode);
	}
	
	/// <summary>
	/// Only the "test0001" layout gets new elements: three UseSkill entries, the kill counters and
	/// Honour20 to Honour29. Any other old ID adds nothing, though CheckFileID still stamps the
	/// current ID.
	/// </summary>
	private static void UpdateXml (string strID) {
		XmlNode roleNode = xmlDoc.SelectSingleNode ("DATA/ROLE");
		XmlNode honourNode = xmlDoc.SelectSingleNode ("DATA/HONOUR");
		
		if (strID == "test0001") {
			XmlNode childNode = xmlDoc.CreateElement ("UseSkill0");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("UseSkill1");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("UseSkill2");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("KillEnemyLayer2");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("KillEnemyLayer3");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("KillEnemyAll");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("BeKillByEnemy_AattA");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("BeKillByEnemy_AattB");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("BeKillByEnemy_AattC");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			childNode = xmlDoc.CreateElement ("BeKillByAll");
			childNode.InnerText = "0";
			roleNode.AppendChild (childNode);
			
			for (int i = 20; i < HonourNum; i++) {
				childNode = xmlDoc.CreateElement ("Honour"+(i));
				childNode.InnerText = "0";
				honourNode.AppendChild (childNode);
			}
		}
	}
	
	/// <summary>
	/// Writes RankInfo in list order, updating existing RankN elements and creating missing ones.
	/// Elements past the end of the list are kept: three entries against Rank0 to Rank4 in the file
	/// update Rank0 to Rank2 and leave Rank3 and Rank4 as they were.
	/// </summary>
	public static void WriteFile(){
		
		XmlNode xmlRankNode = xmlDoc.SelectSingleNode ("DATA/RANK");
		XmlNode rankNode;
		XmlNode childNode;
		
		for (int i = 0; i < RankInfo.Count; i++) {
			if (xmlRankNode.SelectSingleNode("Rank" + i) == null) {
				rankNode = xmlDoc.CreateElement ("Rank" + i);
				xmlRankNode.AppendChild (rankNode);
				
				childNode = xmlDoc.CreateElement ("KillArmyNum");
				childNode.InnerText = RankInfo [i].killArmyNum.ToString ();
				rankNode.AppendChild (childNode);
				
				childNode = xmlDoc.CreateElement ("Score");
				childNode.InnerText = RankInfo [i].score.ToString ();
				rankNode.AppendChild (childNode);
			} else {
				rankNode = xmlRankNode.SelectSingleNode("Rank" + i);
				rankNode.SelectSingleNode("KillArmyNum").InnerText = RankInfo [i].killArmyNum.ToString ();
				rankNode.SelectSingleNode("Score").InnerText = RankInfo [i].score.ToString ();
			}
		}
		
		xmlDoc.Save (Application.persistentDataPath + "/Data.xml");
	}
	
	/// <summary>
	/// Names starting with "Hon" go to HONOUR and all others to ROLE, and the value comes from
	/// GameServer. A name shorter than three characters makes Substring throw. A missing element is
	/// first created with "0" and then overwritten. Only the XML changes here, not HonourInfo or
	/// RoleInfo.
	/// </summary>
	public static void WriteFile (string strName) {
		XmlNode honourNode = xmlDoc.SelectSingleNode ("DATA/HONOUR");
		XmlNode roleNode = xmlDoc.SelectSingleNode ("DATA/ROLE");
		if (strName.Substring (0, 3) == "Hon") {
			if (honourNode.SelectSingleNode (strName) == null) {
				CreateNode (honourNode, strName);
			}
			honourNode.SelectSingleNode (strName).InnerText = GameServer.OnCheckHonour (strName);
		} else {
			if (roleNode.SelectSingleNode (strName) == null) {
				CreateNode (roleNode, strName);
			}
			roleNode.SelectSingleNode (strName).InnerText = GameServer.OnCheckRole (strName);
		}
		
		xmlDoc.Save (Application.persistentDataPath + "/Data.xml");
	}
}
