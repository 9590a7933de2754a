/*
 * Runs the ball mini-game. Open builds the five boxes, resets the swinging line and loads the
 * remaining ball count. Reset swings the line back and forth with the ball attached, and
 * ClickStart checks the balls and gold, then releases the ball to fall. GetGold shows a floating
 * reward and reports it to the server, and AwardResult applies the returned gold. Close destroys
 * the boxes, so each Open creates them again.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ViewBall {

	static bool isInit = false;
	static GameObject Panel;
	public static UIButton Btn;
	public static UIButton Btn_Close;
	static GameObject Line;
	static GameObject ball;
	static Transform boxes;
	static Transform obses;
	static GameObject prop;
	
	/// <summary>
	/// The price labels are given by box index.
	/// </summary>
	public static string[] price = new string[]{"1","1","2","3","5"};
	public static Vector3[] boxPositions = new Vector3[5];

	public static void Open(){
		Init();
		BoxInit();
		Panel.SetActive(true);
		ViewNav.Close();
		SoundManage.PlayBGM ("sound_smallgame");

		Reset();
		
		// The count defaults to 10 when the key is absent and is lowered only by ClickStart in
		// this file.
		lastNum = PlayerPrefs.GetInt("BallGame",10);
		lastNumLabel.text = lastNum.ToString();
	}

	private static void Init(){
		if(!isInit){
			isInit = true;
			Panel = ViewGlobal.UIRoot.transform.Find("BallPanel").gameObject;
			Line = Panel.transform.Find("Line").gameObject;
			ball = Line.transform.Find("ball").gameObject;
			Btn = Panel.transform.Find("Btn").GetComponent<UIButton>();
			Btn_Close = Panel.transform.Find("Btn_Close").GetComponent<UIButton>();
			EventDelegate.Set(Btn_Close.onClick ,Close);
			EventDelegate.Set(Btn.onClick,ClickStart);
			boxes = Panel.transform.Find("boxes");
			obses = Panel.transform.Find("obses");
			prop = Panel.transform.Find("prop").gameObject;
			lastNumLabel = Panel.transform.Find("Top/Num").GetComponent<UILabel>();
		}
	}

	private static int lastNum;
	private static UILabel lastNumLabel;

	private static void ClickStart(){
		if(lastNum <= 0){
			ViewMsg.SimpleOpen("没有多余的球了，明天再来！");
			return;
		}
		if(!PlayerInfo.GoldEnough(2)){
			ViewMsg.SimpleOpen ("啊哦！金砖不够");
			return;
		}
		// Gravity makes the ball fall, and reparenting it to the panel frees it from the rotating
		// line.
		ball.GetComponent<Rigidbody2D>().gravityScale = 0.3f;
		ball.transform.parent = Panel.transform;
		Btn.gameObject.SetActive (false);
		Btn_Close.gameObject.SetActive (false);

		lastNum -= 1;
		PlayerPrefs.SetInt("BallGame",lastNum);
		lastNumLabel.text = lastNum.ToString();
	}

	private static void BoxInit(){
		GameObject go = Panel.transform.Find("box").gameObject;
		// This places the boxes at x -180, -90, 0, 90 and 180, all at y -350.
		int posX = -180;
		for (int i = 0; i < 5; i++) {
			GameObject item = NGUITools.AddChild(Panel,go);
			item.SetActive (true);
			item.name = "box_" + i;
			item.transform.parent = boxes;
			int dis = 90 * i;
			item.transform.localPosition = new Vector3(posX + dis,-350);
			boxPositions[i] = item.transform.localPosition;
			item.transform.Find ("price").GetComponent<UILabel>().text = price[i];
		}
	}

	/// <summary>
	/// 箱子位置变换
	/// </summary>
	public static void Change(){
		Hashtable box = new Hashtable();
		System.Random rand = new System.Random();
		int num = 5;
		Btn.gameObject.SetActive (true);
		// Random values from 0 to 4 are drawn until all five have appeared. The k-th new value
		// sends box_k to that slot. For example, draws of 3, 3 and 1 send box_0 to slot 3 and
		// box_1 to slot 1.
		while(box.Count < num  ) {
			int value = rand.Next(5);
			if(!box.ContainsValue(value))
			{
				box.Add(value,value);
				boxes.Find ("box_" + (box.Count-1)).DOPunchPosition(boxPositions[value],1f,10,1);
				boxes.Find ("box_" + (box.Count-1)).DOLocalMove(boxPositions[value],1);
			}
		}
	}

	public static void Close(){
		// Destroying the boxes here is why Open must call BoxInit before Reset, which finds the
		// boxes by name.
		NGUITools.DestroyChildren(boxes);
		Panel.SetActive(false);
		ViewNav.SimpleOpen ();
	}

	public static void GetGold(GameObject obj,string value){
		prop.SetActive (true);
		prop.transform.localScale = Vector3.one;
		prop.transform.position = obj.transform.position;
		prop.transform.Find("value").GetComponent<UILabel>().text = "+" + value;
		// The reward rises 50 local units in 0.5 s, shrinks to nothing after a 1 s delay and is
		// then hidden.
		prop.transform.DOLocalMoveY(50,0.5f).SetRelative();
		prop.transform.DOScale(Vector3.zero,0.5f).SetDelay(1).OnComplete(HideProp);
		HTTPSend.BallAward(value,AwardResult);
	}

	private static void HideProp(){
		prop.SetActive (false);
	}

	private static void AwardResult(Hashtable table){
		// The server's gold replaces the local value outright.
		int gold = int.Parse(table["gold"].ToString());
		PlayerInfo.SetGold(gold);
		ViewNav.InfoUpdate();
	}
	
	public static void Reset(){
		
		Change();
		ball.transform.parent = Line.transform;
		// Killing the old loop first keeps repeated resets from stacking rotations. The line then
		// restarts at -65 degrees and swings linearly to +65 and back, one second each way,
		// without end.
		Line.transform.DOKill();
		Line.transform.rotation = Quaternion.Euler(new Vector3(0,0,-65));
		// The ball is placed at the line's tip with gravity off, so it swings with the line until
		// ClickStart.
		ball.transform.localPosition = new Vector3 (0,-85);
		ball.transform.localRotation = Quaternion.Euler(Vector3.zero);
		ball.GetComponent<Rigidbody2D>().gravityScale = 0;
		Line.transform.DORotate (new Vector3 (0, 0, 65), 1,RotateMode.Fast).SetLoops (-1,LoopType.Yoyo).SetEase(Ease.Linear);
		Btn_Close.gameObject.SetActive (true);
		Btn.gameObject.SetActive (true);
		ball.SetActive (true);
	}
}
