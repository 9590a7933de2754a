using UnityEngine;

/// <summary>
/// Static notice panel; ShowFileLabel needs Open to have run once so Label is set.
/// </summary>
public class ViewFileConfig
{
	private static bool isInit;

	/// <summary>
	/// UI:面板
	/// </summary>
	private static GameObject Panel;

	private static UILabel Label;

	/// <summary>
	/// 显示配置面板
	/// </summary>
	public static void Open()
	{
		Init();

		Panel.SetActive(true);
	}

	private static void Init()
	{
		if (isInit)
		{
			return;
		}
		isInit = true;

		Panel = ViewGlobal.UIRoot.transform.Find("ConfigPanel").gameObject;
        Label = Panel.transform.Find("Label").GetComponent<UILabel>();
	}

	/// <summary>
	/// 隐藏
	/// </summary>
	public static void Close()
	{
		Panel.SetActive(false);
	}

	public static void ShowFileLabel(string str)
	{
		Label.text = str;
	}
}
