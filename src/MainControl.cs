/*
 * Boots the game: Start copies the inspector debug flag into the static one, initializes each
 * subsystem, then opens login either at once or after the database file configuration finishes.
 * LoginSuccess loads player data and managers and sets isInit, which enables stamina recovery in
 * Update and saving on focus change or quit.
 */
using System;
using UnityEngine;
using System.Collections;

public class MainControl : MonoBehaviour
{
    public static bool DebugModel = false;
    public bool debugModel;

    static bool isInit;
    float time;

    void Start()
    {
        DebugModel = debugModel;

        FAQManage.Init();

        PlayerInfo.InitID();
        DataBase.Init();
        ViewGlobal.Init();
        SoundManage.Init();
        Effect.Init();
        ResManage.Instance.ResInit();

        if (DataBase.IsExistsFile())
        {
            ViewLogin.Open();
        }
        else
        {
            // The coroutine waits for DataBase.FileConfig to complete before closing its view and
            // opening login.
            StartCoroutine(FileConfig());
        }
    }

    IEnumerator FileConfig()
    {
        ViewFileConfig.Open();
        yield return StartCoroutine(DataBase.FileConfig());
        ViewFileConfig.Close();
        ViewLogin.Open();
    }

    public static void LoginSuccess(Hashtable table)
    {
        PlayerInfo.InfoSync(table);
        PlotManage.Instance.Init();
        GirlManage.Instance.Init();
        AchvManage.Init(table["achvStr"].ToString());
        ViewLogin.Close();
        ViewNav.Open();
        PlotManage.Instance.CalPlotTimer();

        // A player who has not signed in yet gets the sign view and fresh stored counters.
        if(!PlayerInfo.IsSign)
        {
            ViewSign.Open();
            PlayerPrefs.SetInt("FAQNum", 0);
            PlayerPrefs.SetInt("FAQCount", 0);
            PlayerPrefs.SetInt("BallGame", 10);
        }

        isInit = true;

        AndroidLogic.Instance.ShowAD("0");
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Effect.Play("Effect_Click",ViewGlobal.UICamera.ScreenToWorldPoint(Input.mousePosition));
        }

        if(isInit)
        {
            PhysicalRecovery();
        }
    }

    void PhysicalRecovery()
    {
        if(PlayerInfo.Chicken < 10)
        {
            // One ChickenAdd per 300 seconds while below 10; at 301 seconds one is added and the
            // overshoot is dropped.
            time += Time.deltaTime;
            if(time > 300f)
            {
                time = 0;
                PlayerInfo.ChickenAdd();
            }
        }
    }

    /// <summary>
    /// Unity calls this when focus is gained and when it is lost, so both save.
    /// </summary>
    void OnApplicationFocus()
    {
        DataSave();
    }

    void OnApplicationQuit()
    {
        DataSave();
    }

    void DataSave()
    {
        if (!isInit)return;
        // Stored in the current culture's date format.
        PlayerPrefs.SetString("LeaveTime", DateTime.Now.ToString());
        PlotManage.Instance.SaveTimer();
    }

    
}
