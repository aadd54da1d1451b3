/*
 * Fills in the progress of each of the 30 honour list entries when the panel starts, and returns
 * to the menu panel from its back button. For each item, the saved HonourInfo flag decides the
 * display. An earned entry shows its Complete badge and target/target. An open entry has its
 * counter replaced by the matching RoleInfo statistic. The target always comes from the text
 * already in the item's Completeness label.
 */
using UnityEngine;

public class HonourScene : MonoBehaviour {

	private GameObject mReturnBack;				//返回按钮
	/// <summary>
	/// Indexed 0 to 29, matching the child names item0 to item29 under Honour(panel)/Grid.
	/// </summary>
	GameObject[] item = new GameObject[30];		//荣誉列表里每一个对象
	void Start () {
		//初始化荣誉进度
		for(int i = 0;i < 30;i++){
			item[i] = transform.FindChild("Honour(panel)/Grid/item"+i).gameObject;
			UILabel completeness = item[i].transform.FindChild("Completeness").GetComponent<UILabel>();
			// The label is expected in the form current/target, so degree[1] is the target; a
			// label without '/' makes degree[1] throw.
			string[] degree = completeness.text.Split('/');
			// "0" marks an honour not yet earned; any other value counts as earned.
			if(ReadWriteData.HonourInfo["Honour"+i] == "0"){
				item[i].transform.FindChild("Complete").gameObject.SetActive(false);
				// Substring(6) strips the six-letter prefix Honour, so "Honour18".Substring(6)
				// parses to 18, and each group compares i with its listed item numbers. Example:
				// item 14 with label 3/50 becomes RoleInfo["KillEnemyLayer2"] followed by /50.
				// Items 4, 15, 21 and 27 match no group and keep their label text.
				if(i == System.Int32.Parse("Honour0".Substring(6))||i == System.Int32.Parse("Honour8".Substring(6))
				   ||i == System.Int32.Parse("Honour18".Substring(6))||i == System.Int32.Parse("Honour22".Substring(6))
				   ||i == System.Int32.Parse("Honour26".Substring(6))||i == System.Int32.Parse("Honour28".Substring(6))
				   ||i == System.Int32.Parse("Honour29".Substring(6))){
					completeness.text = ReadWriteData.RoleInfo["KillEnemyAll"] +"/"+ degree[1];
				}
				if(i == System.Int32.Parse("Honour14".Substring(6))||i == System.Int32.Parse("Honour9".Substring(6))){
					completeness.text = ReadWriteData.RoleInfo["KillEnemyLayer2"] +"/"+ degree[1];
				}
				if(i == System.Int32.Parse("Honour12".Substring(6))||i == System.Int32.Parse("Honour17".Substring(6))){
					completeness.text = ReadWriteData.RoleInfo["KillEnemyLayer3"] +"/"+ degree[1];
				}
				if(i == System.Int32.Parse("Honour20".Substring(6))||i == System.Int32.Parse("Honour24".Substring(6))
				   ||i == System.Int32.Parse("Honour25".Substring(6))){
					completeness.text = ReadWriteData.RoleInfo["BeKillByAll"] +"/"+ degree[1];
				}
				if(i == System.Int32.Parse("Honour13".Substring(6))||i == System.Int32.Parse("Honour7".Substring(6))){
					completeness.text = ReadWriteData.RoleInfo["BeKillByEnemy_AattA"] +"/"+ degree[1];
				}
				if(i == System.Int32.Parse("Honour5".Substring(6))||i == System.Int32.Parse("Honour11".Substring(6))){
					completeness.text = ReadWriteData.RoleInfo["BeKillByEnemy_AattB"] +"/"+ degree[1];
				}
				if(i == System.Int32.Parse("Honour10".Substring(6))||i == System.Int32.Parse("Honour2".Substring(6))){
					completeness.text = ReadWriteData.RoleInfo["BeKillByEnemy_AattC"] +"/"+ degree[1];
				}
                if (i == System.Int32.Parse("Honour16".Substring(6)) || i == System.Int32.Parse("Honour1".Substring(6)))
                {
					completeness.text = ReadWriteData.RoleInfo["UseSkill0"] +"/"+ degree[1];
				}
                if (i == System.Int32.Parse("Honour19".Substring(6)) || i == System.Int32.Parse("Honour3".Substring(6)))
                {
					completeness.text = ReadWriteData.RoleInfo["UseSkill1"] +"/"+ degree[1];
				}
				if(i == System.Int32.Parse("Honour6".Substring(6))||i == System.Int32.Parse("Honour23".Substring(6))){
					completeness.text = ReadWriteData.RoleInfo["UseSkill2"] +"/"+ degree[1];
				}
			} else {
				item[i].transform.FindChild("Complete").gameObject.SetActive(true);
				// Earned entries show target/target whatever the stored counter is.
				completeness.text = degree[1] +"/"+ degree[1];
			}
		}
		mReturnBack = transform.FindChild("ReturnBack").gameObject;
		//点击事件
		UIEventListener.Get(mReturnBack).onClick += Click;
	}
	
	//点击事件
	void Click(GameObject obj) {
		// Mirrors the menu's Honour button: shows panel 0, drops this panel 2 and restores the
		// menu style.
		if(obj.name == "ReturnBack"){
			Share.mUIManager.showUI(0);
			Share.mUIManager.DestroyUI(2);
			Assets.scripts.com.sellelio.pk.manager.DecYeZiManager.getInstance().ShowMenuStyle();
		}
	}
	void OnDestroy() {
		UIEventListener.Get(mReturnBack).onClick -= Click;
	}
}
