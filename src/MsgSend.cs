/*
 * Posts forms to the server and routes JSON replies to callbacks. The callback send stores the
 * URL, form and callback in fields so that ReConnect can resend exactly the same request after a
 * failure. Only one such request is tracked at a time: a later Send overwrites these fields, even
 * while an earlier request is still in flight. A reply must be a JSON object with status and
 * message, and the callback receives only its data object.
 */
using UnityEngine;
using System.Collections;

public class MsgSend : MonoBehaviour {

	public delegate void CallBack(Hashtable table);

	private static MsgSend instance;

	public static MsgSend Instance{
		get{
			if(instance == null){
				instance = ViewGlobal.Logic.GetComponent<MsgSend>();
			}
			return instance;
		}
	}

	/// <summary>
	/// curCallBack, curUrl and curForm are shared between Send, IESend and ReConnect.
	/// </summary>
	private CallBack curCallBack;

	private string curUrl;
	private WWWForm curForm;

	public void Send(string url,WWWForm form,CallBack callBack){
		curCallBack = callBack;
		curForm = form;
		curUrl = url;
		StartCoroutine(IESend());
	}

	public void Send(string url,WWWForm form){
		StartCoroutine(IESimpleSend(url,form));
	}

	private IEnumerator IESimpleSend(string url,WWWForm form){
		WWW respond = new WWW(url,form);
		yield return respond;  
		if(respond.error != null){ 
			Debug.Log ("Err:" + respond.error); 
			ViewMsg.ShowTip(Vector3.zero,"保持网络通畅哦！");
		}else {
			Debug.Log(respond.text.Trim());
		}
		respond.Dispose();
	}


	private IEnumerator IESend(){
	// The network box covers the whole request and is hidden before the result is handled.
	ViewMsg.NetBoxEnable(true);
		WWW respond = new WWW(curUrl,curForm);
		yield return respond;  
		ViewMsg.NetBoxEnable(false);
		if(respond.error != null){ 
			Debug.Log ("Err:" + respond.error);
			// The retry offered here reruns IESend with the stored URL and form.
			ViewMsg.NetError("保持网络通畅哦！",ReConnect);
		}else {
			DataParse(respond.text.Trim());
		}
		respond.Dispose();
	}

	private void DataParse(string dataStr){
		Debug.Log("respond:" + dataStr);
		Hashtable table = NGUIJson.jsonDecode(dataStr) as Hashtable;
		// An answer that is not a JSON object, such as an error page, is offered again like a failed request.
		if(table == null){
			ViewMsg.NetError("保持网络通畅哦！",ReConnect);
			return;
		}
		// A reply lacking status or message throws here.
		string status = table["status"].ToString();
		string msg = table["message"].ToString();
		//error
		if(status.Equals("error")){
			ViewMsg.SimpleOpen(msg);
			return;
		}
		// data must be a JSON object; the callback is optional.
		Hashtable data = (Hashtable)table["data"];
		if(curCallBack != null)
			curCallBack(data);
	}

	private void ReConnect(){
		StartCoroutine(IESend());
	}

}
