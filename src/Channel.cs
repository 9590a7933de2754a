using UnityEngine;

public class Channel : MonoBehaviour {

	public enum ChannelCode{
		GENERAL = 0,	//ANDROID版本通用更新渠道
		QIHOO = 1,		//360
		XIAOMI = 2,		//小米
		HUAWEI = 3,		//华为
		OPPO = 4,		//OPPO
		QQ = 5,			//应用宝
		UC = 6,			//UC
		IOS = 7,		//IOS渠道
		WO = 8,			//沃商店
		MIGU = 9,	    //咪咕
	}

	public static ChannelCode CurChannel = ChannelCode.GENERAL;
	public ChannelCode channel = ChannelCode.GENERAL;

	void Start(){
		CurChannel = channel;
	}

}
