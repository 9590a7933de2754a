/*
 * Sets platform-specific source and destination paths and copies bundled story data from streaming
 * assets into a writable folder. Init must run first, because every other method builds its paths
 * from defaultPath and dynamicPath. FileConfig creates the folder tree, copies chapters story_1 to
 * story_12 one after another through CopyPlotData, and only then writes the marker file that
 * IsExistsFile checks for.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class DataBase
{
    public static string version = "1.2.02";

    public static string curPlatform;
    public static float curVersion;

    public static bool verUpdate;

    private string curVerInfo;

    public static string servPath;
    public static string defaultPath;
    public static string dynamicPath;

    public static void Init()
    {
        Application.targetFrameRate = 0;
        NGUIDebug.Log("width:" + Screen.width + " hight:" + Screen.height);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            curPlatform = "IOS";
            // iOS and desktop put a file URL scheme in front of the streaming path for WWW, while
            // Android passes its streaming path unchanged.
            defaultPath = "File:///" + Application.streamingAssetsPath;
            dynamicPath = Application.persistentDataPath + "/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            curPlatform = "Android";
            defaultPath = Application.streamingAssetsPath;
            // Android and desktop go four folders up from the persistent data path into a
            // Constellation folder.
            dynamicPath = Application.persistentDataPath + "/../../../../Constellation/";
        }
        else
        {
            curPlatform = "Windows";
            defaultPath = "File:///" + Application.streamingAssetsPath;
            dynamicPath = Application.persistentDataPath + "/../../../../Constellation/";
        }
        NGUIDebug.Log("defaultPath:" + defaultPath + "\n" + "dynamicPath:" + dynamicPath + "\n"
            + "curPlatform:" + curPlatform + "\n"
            + "DeviceID:" + PlayerInfo.DeviceID);
    }

    public static bool IsExistsFile()
    {
        return ES2.Exists(dynamicPath + "Constellation.txt");
    }

    public static IEnumerator FileConfig()
    {
        Directory.CreateDirectory(dynamicPath + "/GameAsset/public");
        // i runs from 1 to 12, and the loop yields on each copy before it starts the next.
        for (int i = 1; i < 13; i++)
        {
            yield return CoroutineRunner.StartCoroutineRunner(CopyPlotData("/GameAsset/story_" + i + "/"));
            NGUIDebug.Log("story_" + i + "  OK");
            ViewFileConfig.ShowFileLabel("story_" + i + "  OK");
        }
        // The marker file is written once all the chapters are copied.
        ES2.Save(PlayerInfo.DeviceID, dynamicPath + "Constellation.txt");
    }

    public static void CopyFile(string file)
    {
        TextAsset asset = Resources.Load<TextAsset>(file);
        // The resource path is reused as the file name, so resource "a/b" is saved as dynamicPath
        // + "a/b.txt".
        ES2.Save(asset.text, dynamicPath + file + ".txt");
    }
    private static IEnumerator CopyPlotAsset(string file)
    {
        WWW www = new WWW(defaultPath + file);
        yield return www;

        if (www.error != null)
        {
            NGUIDebug.Log("err:" + www.error);
        }

        File.WriteAllBytes(dynamicPath + file, www.bytes);
        www.assetBundle.Unload(true);
    }

    public static IEnumerator CopyPlotData(string file)
    {
        // Reads the chapter's "data" bundle, saves its Progress text asset as Progress.txt and
        // writes the raw bundle bytes next to it; "/GameAsset/story_3/" gives story_3/Progress.txt
        // and story_3/data.
        WWW www = new WWW(defaultPath + file + "data");
        yield return www;
        AssetBundle assetBundle = www.assetBundle;
        TextAsset asset = assetBundle.LoadAsset<TextAsset>("Progress");
        ES2.Save(asset.text, dynamicPath + file + "Progress.txt");
        File.WriteAllBytes(dynamicPath + file + "data", www.bytes);
        // The bundle is unloaded only after its text has been saved and its bytes written.
        www.assetBundle.Unload(true);
        www.Dispose();
    }



}
