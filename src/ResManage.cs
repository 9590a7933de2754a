using UnityEngine;

/// <summary>
/// The twelve companions' pictures (with their touch areas) and CGs, loaded once at start.
/// </summary>
public class ResManage
{
    private static ResManage instance;

    private GameObject[] pictures = new GameObject[12];
    private Texture[] cgs = new Texture[12];

    private ResManage() { }

    public static ResManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResManage();
            }
            return instance;
        }
    }

    public void ResInit()
    {
        for (int i = 0; i < 12; i++)
        {
            pictures[i] = Resources.Load<GameObject>("Picture/girl_" + (i + 1));
            cgs[i] = Resources.Load<Texture>("CG/cg_" + (i + 1));
        }
    }

    /// <summary>
    /// 1-based companion id, as for GetStory.
    /// </summary>
    public GameObject GetPicture(byte id)
    {
        return pictures[id - 1];
    }

    public Texture GetCG(byte id)
    {
        return cgs[id - 1];
    }
}
