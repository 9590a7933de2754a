/*
 * Shows a panel of up to four choice buttons for a plot choice id and reports the pick. Init binds
 * every button to JumpToStep once. ShowBtns labels the buttons from PlotData and shows them in
 * random order. JumpToStep reads the chosen button id back from the clicked button's name, hands
 * it to DialogControl and plays a good or bad effect.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class ViewChoose
{
	private static bool isInit;

	/// <summary>
	/// UI:面板
	/// </summary>
	private static GameObject Panel;
	static Transform[] btns = new Transform[4];
	static int[] posY = new int[] { 0, -70, -140, -210 };


	/// <summary>
	/// 显示选项面板
	/// </summary>
	public static void Open(int id)
	{
		Init();
		Panel.SetActive(true);
		ShowBtns(id);
	}


	private static void Init()
	{
		if (isInit)
		{
			return;
		}
		isInit = true;

		Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/ChoosePanel").gameObject;
		Transform btnsParent = Panel.transform.Find("Btns");
		//获得所有四个按钮
		for (int i = 0; i < 4; i++)
		{
			btns[i] = btnsParent.Find("Btn_" + i);
			EventDelegate.Set(btns[i].GetComponent<UIButton>().onClick, JumpToStep);
		}
	}

	private static void ShowBtns(int id)
	{
		SelectObject select = PlotData.GetChoose(id);

		SoundManage.MusicPlay(select.musicId);

		// select.btns may hold at most four ids, since btns and posY have four slots.
		int count = select.btns.Length;
		ArrayList btnList = new ArrayList();
		//先全关掉
		for (int i = 0; i < 4; i++)
		{
			btns[i].gameObject.SetActive(false);
		}
		//逐个显示选项按钮
		for (int i = 0; i < count; i++)
		{
			btns[i].name = select.btns[i].ToString();
			BtnObject btn = PlotData.GetBtn(select.btns[i]);
			btns[i].Find("Label").GetComponent<UILabel>().text = PlotData.GetText(btn.textId);
			btnList.Add(btns[i]);
		}
		//这个循环的作用是通过随机数来决定按钮出现的顺序
		for (int i = 0; i < count; i++)
		{
			// Picks a random remaining button for slot i: with three choices the slots get y 0,
			// -70 and -140, and the buttons pop in from zero scale after 0, 0.2 and 0.4 seconds.
			Transform tran = (Transform)btnList[UnityEngine.Random.Range(0, btnList.Count)];
			tran.gameObject.SetActive(true);
			tran.localPosition = new Vector3(0, posY[i]);
			tran.DOScale(Vector3.zero, 0.3f).From().SetDelay(i * 0.2f);
			btnList.Remove(tran);
		}

	}

	private static void JumpToStep()
	{
		Panel.SetActive(false);
		int btnId = int.Parse(UIButton.current.name);
		DialogControl.Instance.JumpToStep(btnId);
		//判定正负面
		BtnObject btn = PlotData.GetBtn(btnId);
		// eventId 1 and 2 pick the good or bad effect; any other value plays neither.
		if (btn.eventId == 1)
		{
			Effect.Play("Effect_Great", new Vector3(0, 0.3f));
			SoundManage.SoundPlay("sound_great");
		}
		if (btn.eventId == 2)
		{
			Effect.Play("Effect_Bad", new Vector3(0, 0.3f));
			SoundManage.SoundPlay("sound_bad");
		}
	}
}
