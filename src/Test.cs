/*
 * Holds two helpers. InsetItem stacks clones of Item upward under Parent, shifting the panel and
 * its clip offset by the running height. ReadFile writes the eventId of each entry in the
 * ButtonList resource, one per line, to tmp.txt.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Test : MonoBehaviour {

	public GameObject Item;
	public GameObject Parent;
	public UIPanel panel;
	private MainControl ss;
	public UISprite Fade;

	private int startPosY = 35;
	private int curPosY = 35;

	void Start () {
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.C)){
		}
	}

	private void Result(Hashtable table){
		Debug.Log("haha");
	}

	int offset = 0;
	private void InsetItem(){
		GameObject go = NGUITools.AddChild (Parent,Item);
		// This local shadows the field: the local is this item's height, and the field is the
		// total height of the earlier items. With height 40, the first item goes to y 75 with the
		// panel at -240, and the second goes to y 115 with the panel at -280 and clip 40.
		int offset = Item.GetComponent<UISprite>().height;
		go.transform.localPosition = new Vector3(0f,curPosY + offset);
		go.SetActive (true);

		panel.transform.localPosition = new Vector3 (0f,-240-this.offset);
		panel.clipOffset = new Vector2(0f,this.offset);
		this.offset += offset;
		
		curPosY = curPosY + offset;
	}

	private void ReadFile(){
		//output list
		TextAsset b = Resources.Load<TextAsset>("ButtonList");
		// The resource must be a JSON array of objects that each have eventId. The output file is
		// overwritten on each call.
		ArrayList b_table = (ArrayList)NGUIJson.jsonDecode(b.text);
		
		string[] str = new string[b_table.Count];
		for (int k = 0; k < b_table.Count; k++) {
			Hashtable table = (Hashtable)b_table[k];
			string tmp = table["eventId"].ToString();
			str[k] = tmp;
		}
		File.WriteAllLines((DataBase.dynamicPath + "tmp.txt"),str);
		Debug.Log("exprot ok");
	}
}
