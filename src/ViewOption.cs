using UnityEngine;
using DG.Tweening;

public class ViewOption  {


    private static bool isInit = false;
    private static GameObject Panel;
    private static UIButton soundOff;
    private static UIButton musicOff;
    
	
	public static void Open() {
        Init();
        
        Panel.SetActive(true);
    }
    private static void Init() {
        if (isInit)
            return;
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("OptionPanel").gameObject;
        Transform info = Panel.transform.Find("Info");
        info.Find("DeviceID").GetComponent<UILabel>().text = "设备号:" + PlayerInfo.DeviceID;
        info.Find("Version").GetComponent<UILabel>().text = "游戏版本:" + PlayerInfo.Version;
        info.Find("ID").GetComponent<UILabel>().text = "用户ID:" + PlayerInfo.ID;
        Transform system = Panel.transform.Find("System");
        UIButton btn_soundOn = system.Find("Sound/Btn_OnOff").GetComponent<UIButton>();
        UIButton btn_MusicOn = system.Find("Music/Btn_OnOff").GetComponent<UIButton>();
        soundOff = system.Find("Sound/Btn_OnOff/Off").GetComponent<UIButton>();
        musicOff = system.Find("Music/Btn_OnOff/Off").GetComponent<UIButton>();

        UIButton btn_Policy = system.Find("Btn_Privacy").GetComponent<UIButton>();

        EventDelegate.Set(btn_soundOn.onClick, CloseSound);
        EventDelegate.Set(btn_MusicOn.onClick, CloseMusic);
        EventDelegate.Set(soundOff.onClick, OpenSound);
        EventDelegate.Set(musicOff.onClick, OpenMusic);
        EventDelegate.Set(btn_Policy.onClick, OpenPrivacy);


        UIButton btn_Close = Panel.transform.Find("Btn_Close").GetComponent<UIButton>();
        EventDelegate.Set(btn_Close.onClick, Close);
    }

    private static void CloseMusic() {

        SoundManage.EnabelMusic(false);
        musicOff.gameObject.SetActive(true);

    }
    private static void CloseSound() {
        SoundManage.EnabelSound(false);
        soundOff.gameObject.SetActive(true);
    }


    private static void OpenMusic() {

        SoundManage.EnabelMusic(true);
        musicOff.gameObject.SetActive(false);

    }



    private static void OpenSound() {
        SoundManage.EnabelSound(true);
        soundOff.gameObject.SetActive(false);
    }
    private static void Close() {
        Panel.SetActive(false);
    }

    //打开隐私政策
    private static void OpenPrivacy() {
		#if UNITY_ANDROID
        Application.OpenURL("http://www.privacy-host.example/Privacy-Policy/index.php");
		#endif
    }
}
