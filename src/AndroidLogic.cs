/*
 * Bridges the game to the Android activity for login, payment and ads, and turns payment callbacks
 * into server requests. Login takes one of three paths: a forced server login with the stored
 * UserID, a direct server login for a set of channels, or a call into the Java activity followed
 * by SDKLoginSuccess. Each buy method records curProductID, builds a JSON body from ProductDic and
 * hands it to the activity. PaySuccess then asks the server for fresh player state, and Result
 * applies it. curProductID links a purchase to its callback, so starting another purchase before
 * the reply changes which product Result credits.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class AndroidLogic : MonoBehaviour {
	
	private static AndroidLogic instance ;
	
	public bool ForceLogin = false;

	public static AndroidLogic Instance {
		get{
			if(instance == null){
				// The first access looks up the object tagged "Android" and caches it, so that
				// object must exist and carry this component.
				instance = GameObject.FindWithTag("Android").GetComponent<AndroidLogic>();
			}
			return instance;
		}
	}

	private AndroidLogic () {}

	[DllImport("__Internal", EntryPoint = "_Pay")]
	private static extern void _Pay(string body);

	/// <summary>
	/// This is keyed by product id and only filled in Start, so any buy made before Start fails in
	/// GetPayBody.
	/// </summary>
	private Dictionary<int,Product> ProductDic = new Dictionary<int, Product>();

	void Start(){
		// The Product fields are passed in the order id, payCode, name and price, all as strings,
		// and each dictionary key repeats the id.
		ProductDic.Add(1001,new Product("1001","001","60金砖","600"));
		ProductDic.Add(1002,new Product("1002","002","150金砖","1200"));
		ProductDic.Add(1003,new Product("1003","003","390金砖","3000"));
		ProductDic.Add(1100,new Product("1100","004","逆袭三件套","1200"));
		ProductDic.Add(1200,new Product("1200","005","逆袭持久套","600"));
	}

	public string UserID = string.Empty;

	public void Login(){
		// A forced login sends UserID in place of the stored player ID.
		if(ForceLogin)
		{
			HTTPSend.ForceLogin(MainControl.LoginSuccess,UserID);
			return;
		}
		//根据渠道登录
		if(Channel.CurChannel == Channel.ChannelCode.GENERAL || 
		   Channel.CurChannel == Channel.ChannelCode.IOS ||
		   Channel.CurChannel == Channel.ChannelCode.WO ||
		   Channel.CurChannel == Channel.ChannelCode.MIGU)
		{
			// These channels log straight into the game server without going through the Java
			// activity.
			HTTPSend.FastLogin(MainControl.LoginSuccess);
			return;
		}
		SdkLogin();
	}


	/// <summary>
	/// sdks  login
	/// </summary>
	private void SdkLogin(){
		Debug.Log("SdkLogin");
		string msg = string.Empty;
		// The activity's Login method is called with an empty message.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("Login",msg);
	}

	public void SDKLoginSuccess(string msg){
		ViewMsg.ShowTip(Vector3.zero,msg);
		// The ID is stored before FastLogin so that the request's base table carries it.
		PlayerInfo.SetID(msg);
		Debug.Log ("登录成功！！！！");
		HTTPSend.FastLogin(MainControl.LoginSuccess);
	}

	public void BuyGoldGift(){
		curProductID = 1100;
		Pay(GetPayBody(curProductID));
	}
	public void BuyPhyGift(){
		curProductID = 1200;
		Pay(GetPayBody(curProductID));
	}

	int curProductID = 1001;
	public void BuyGold(int id){
		// A zero-based index maps onto the gold products: 0 gives 1001, 1 gives 1002 and 2 gives
		// 1003. Any other index has no entry in ProductDic.
		curProductID = 1000 + id + 1;
		Pay(GetPayBody(curProductID));
	}

	/// <summary>
	/// 生成支付的包
	/// </summary>
	/// <returns>The pay body.</returns>
	/// <param name="id">商品id</param>
	private string GetPayBody(int id){
		// The dictionary indexer throws KeyNotFoundException for an id that was not added in
		// Start.
		Product product = ProductDic[id];
		Hashtable table = new Hashtable();
		table["id"] = PlayerInfo.ID;
		table["deviceID"] = PlayerInfo.DeviceID;
		table["productID"] = product.id;
		table ["payCode"] = product.payCode;
		table["productName"] = product.name;
		table["productPrice"] = product.price;
		return NGUIJson.jsonEncode(table);
	}


	/// <summary>
	/// 支付
	/// </summary>
	/// <param name="body">Body.</param>
	private void  Pay(string body){
		// The network box is shown before the activity is called, and the outcome later comes back
		// through PaySuccess.
		ViewMsg.NetBoxShowTime();
		Debug.Log("body:" + body);
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("Pay",body);
	}

	/// <summary>
	/// 支付成功
	/// </summary>
	/// <param name="str">String.</param>
	public void PaySuccess(string str){

		// The UC channel gets no tip with the returned string.
		if(Channel.CurChannel != Channel.ChannelCode.UC){
			//非UC渠道平台支付返回字符
			ViewMsg.ShowTip(Vector3.zero,str);
		}

		if(Channel.CurChannel == Channel.ChannelCode.IOS){
			HTTPSend.IOSPay(curProductID,ProductDic[curProductID].price,Result);
		}

		// MIGU reports the purchased product and its price string. The else attaches only to this
		// test, so every non-MIGU channel asks for gold through GetGold.
		if(Channel.CurChannel == Channel.ChannelCode.MIGU){
			HTTPSend.MIGUPay(curProductID,ProductDic[curProductID].price,Result);
		}
		else 
			HTTPSend.GetGold(Result);
	}

	private void Result(Hashtable table){
		// The reply must contain gold, maxChicken, plotCool and charm; a missing key throws. The
		// two flags are true only for the string "1".
		int gold = int.Parse(table["gold"].ToString());
		bool maxChicken = table["maxChicken"].ToString().Equals("1");
		bool plotCool = table["plotCool"].ToString().Equals("1");
		int charm = int.Parse(table["charm"].ToString());
		// State is applied only when the server's gold exceeds the local value. For example, a
		// reply of 500 against a local 500 changes nothing, not even charm or flags.
		if(gold > PlayerInfo.Gold){
			PlayerInfo.SetGold(gold);
			PlayerInfo.SetCharm(charm);
			PlayerInfo.SetMaxChicken(maxChicken);
			PlayerInfo.SetPlotCool(plotCool);
			// Product 1200 also grants 10 chicken on top of the server values.
			if(curProductID == 1200){
				PlayerInfo.ChickenAdd(10);
			}
			PlayerInfo.BuyGift(curProductID);
			ViewNav.InfoUpdate();
			ViewStore.InfoSync();
		}
	}


	/// <summary>
	/// 提示
	/// </summary>
	/// <param name="str">String.</param>
	public void DebugTip(string str){
		ViewMsg.ShowTip(Vector3.zero,str);
	}


	/// <summary>
	/// 展示广告接口
	/// </summary>
	/// <param name="type">页面名称.</param>
	public void ShowAD(string type){
		// Ads are shown only on the QIHOO channel; every other channel returns without calling the
		// activity.
		if(Channel.CurChannel != Channel.ChannelCode.QIHOO) return;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ShowAD",type);
	}

}
