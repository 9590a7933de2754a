/*
 * Drives the achievement panel. Init runs once, cloning SourceItem into the grid as one row per
 * achievement, named "achv_" plus its index. Each Open then refreshes the rows so that one of
 * Value, Get or Complete is shown for each state. GetAward reads the index back from the row name
 * and remembers the clicked button, and AwardSuccess later marks that row complete.
 */
using UnityEngine;

public class ViewAchv {

	static bool isInit = false;
	static GameObject Panel;
	static GameObject grid;
	static GameObject curSelect;
	
	/// <summary>
	/// 打开
	/// </summary>
	public static void Open(){

		Init();
		Panel.SetActive(true);
		Refresh();
	}
	
	private static void Init(){
		if(!isInit){
			isInit = true;
			Panel = ViewGlobal.UIRoot.transform.Find("NavPanel/AchvPanel").gameObject;
			grid = Panel.transform.Find("Panel/Grid").gameObject;
			GameObject SourceItem = Panel.transform.Find("SourceItem").gameObject;
			SourceItem.SetActive(false);
			for (int i = 0; i < AchvManage.AchvCount; i++) {
				Achv achv = AchvManage.GetAchv (i);
				GameObject item = NGUITools.AddChild(grid,SourceItem);
				item.SetActive(true);
				// GetAward parses this name with Substring(5), the length of "achv_", so the
				// prefix and the parsing must change together.
				item.name = "achv_" + i;
				item.transform.Find("Label").GetComponent<UILabel>().text = achv.des;
				item.transform.Find("Add").GetComponent<UILabel>().text = "+" + achv.award;
				EventDelegate.Set(item.transform.Find("Get").GetComponent<UIButton>().onClick ,GetAward);
			}
		}
	}

	private static void Refresh(){
		AchvManage.CheckState ();
		int index = 0;
		// Rows are matched to achievements by child order, so the i-th grid child must be
		// achievement i.
		foreach (Transform item in grid.transform) {
			item.Find("Value").gameObject.SetActive(false);
			item.Find("Get").gameObject.SetActive(false);
			item.Find("Complete").gameObject.SetActive(false);
			Achv achv = AchvManage.GetAchv(index);

			if(achv.state == AchvStatus.COMPLETED){
				item.Find("Complete").gameObject.SetActive(true);
			}
			else if(achv.state == AchvStatus.UNFINISH){
				// The id packs a type in the hundreds and a story in the last two digits. For
				// example, 203 is type 2 for story 3, shown as failCount/3.
				int storyID = achv.id % 100;
				Story story = PlotManage.GetStory(storyID);
				item.Find("Value").gameObject.SetActive(true);
				if(achv.id/100 == 1){
					item.Find("Value").GetComponent<UILabel>().text = "0/1";
				}
				else if(achv.id/100 == 2){
					item.Find("Value").GetComponent<UILabel>().text = story.failCount + "/3";
				}
				else if(achv.id/100 == 3){
					item.Find("Value").GetComponent<UILabel>().text = story.complete + "/100";
				}
			}
			else if(achv.state == AchvStatus.WAITFORRECOVERY){
				item.Find("Get").gameObject.SetActive(true);
			}

			index++;
		}
	}
	
	private static void GetAward(){
		curSelect = UIButton.current.gameObject;
		string childName = UIButton.current.transform.parent.name;
		// For example, "achv_12" yields 12.
		string numStr = childName.Substring(5);
		AchvManage.GetAward (int.Parse(numStr));
	}

	public static void AwardSuccess(){
		// curSelect is the Get button, so its parent is the row. This requires an earlier
		// GetAward.
		curSelect.transform.parent.Find("Get").gameObject.SetActive(false);
		curSelect.transform.parent.Find("Complete").gameObject.SetActive(true);
	}
}
