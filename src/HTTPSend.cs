/*
 * Builds every game-server request. BaseTable supplies version, player ID, device ID and channel.
 * Each method adds its own fields, DataForm encodes the whole table as JSON into one form field,
 * and MsgSend posts it to a URL from NetConfig. Methods that take a callback use the tracked send,
 * which shows the network box and can retry. DataSave uses the plain send, which has no reply
 * handling.
 */
using UnityEngine;
using System.Collections;

public static class HTTPSend {

	public static void FastLogin (MsgSend.CallBack callBack)
	{
		MsgSend.Instance.Send(NetConfig.USRINFO,DataForm(BaseTable()),callBack);
	}

	public static void ForceLogin (MsgSend.CallBack callBack,string id)
	{
		Hashtable table = BaseTable();
		// This overwrites the ID that BaseTable took from PlayerInfo.
		table["ID"] = id;
		MsgSend.Instance.Send(NetConfig.USRINFO,DataForm(table),callBack);
	}

	public static void Sign(MsgSend.CallBack callBack){
		MsgSend.Instance.Send(NetConfig.SIGN,DataForm(BaseTable()),callBack);
	}

	public static void DataSave(){
		Hashtable table = BaseTable();
		table["girlStr"] = GirlManage.Instance.GetGirlStr();
		table["plotStr"] = PlotManage.Instance.GetPlotStr();
		
		// There is no callback here, so a failure shows only a tip and is never retried.
		MsgSend.Instance.Send(NetConfig.DATASAVE,DataForm(table));
	}

	public static void PlotEnd(string result,string firstPass,MsgSend.CallBack callBack){

		Hashtable table = BaseTable();
		table["result"] = result;
		table["firstPass"] = firstPass;
		table["plotStr"] = PlotManage.Instance.GetPlotStr();
		MsgSend.Instance.Send(NetConfig.PLOTEND,DataForm(table),callBack);
	}

	public static void FAQEnd(int correctNum,MsgSend.CallBack callBack){
		
		Hashtable table = BaseTable();
		table["correctNum"] = correctNum;
		MsgSend.Instance.Send(NetConfig.FAQEND,DataForm(table),callBack);
	}

	public static void AchvAward(int achvID,MsgSend.CallBack callBack){
		Hashtable table = BaseTable();
		table["achvID"] = achvID;
		MsgSend.Instance.Send(NetConfig.ACHVAWARD,DataForm(table),callBack);
	}

	/// <summary>
	/// The gold amount is sent as the caller's string, unparsed.
	/// </summary>
	public static void BallAward(string gold,MsgSend.CallBack callBack){
		Hashtable table = BaseTable();
		table["gold"] = gold;
		MsgSend.Instance.Send(NetConfig.BALLAWARD,DataForm(table),callBack);
	}

	public static void GirlFullPhy(MsgSend.CallBack callBack){
		MsgSend.Instance.Send(NetConfig.GIRLFULLPHY,DataForm(BaseTable()),callBack);
	}

	public static void PlotCool(MsgSend.CallBack callBack){
		MsgSend.Instance.Send(NetConfig.PLOTCOOLING,DataForm(BaseTable()),callBack);
	}

	public static void BuyProp(string propID,MsgSend.CallBack callBack){
		Hashtable table = BaseTable();
		table["propID"] = propID;
		MsgSend.Instance.Send(NetConfig.BUYPROP,DataForm(table),callBack);
	}

	public static void GetGold(MsgSend.CallBack callBack){
		MsgSend.Instance.Send(NetConfig.GETGOLD,DataForm(BaseTable()),callBack);
	}

	public static void IOSPay(int itemID,string price,MsgSend.CallBack callBack){
		Hashtable table = BaseTable();
		table["itemID"] = itemID;
		// The price is the string stored in ProductDic, sent as "amount".
		table["amount"] = price;
		MsgSend.Instance.Send(NetConfig.IOSPAY,DataForm(table),callBack);
	}

	public static void MIGUPay(int itemID,string price,MsgSend.CallBack callBack){
		Hashtable table = BaseTable();
		table["itemID"] = itemID;
		table["amount"] = price;
		MsgSend.Instance.Send(NetConfig.MIGUPAY,DataForm(table),callBack);
	}

	private static Hashtable BaseTable(){
		Hashtable table = new Hashtable();
		table["VersionCode"] = PlayerInfo.VersionCode;
		table["ID"] = PlayerInfo.ID;
		table["DeviceID"] = PlayerInfo.DeviceID;
		// The channel is sent as the enum member's name, for example "MIGU", not as its number.
		table["Channel"] = Channel.CurChannel.ToString();

		return table;
	}

	private static WWWForm DataForm(Hashtable table){
		WWWForm form = new WWWForm();
		// The server receives a single field "msg" that holds the whole table, for example
		// msg={"ID":...,"Channel":"GENERAL"}.
		form.AddField("msg",NGUIJson.jsonEncode(table));
		return form;
	}
}
