/*
 * Looks up a root object named PlayerMgr once and caches its component. On Start it loads the
 * current player's name and GUID from PlayerPrefs, and before that both values are null.
 */
using UnityEngine;

public class PlayerMgr : MonoBehaviour
{
    private static PlayerMgr s_Instance = null;

    public static PlayerMgr instance
    {
        get
        {
            if (s_Instance == null)
            {
                // The leading slash limits the search to root objects; if none matches, the getter
                // keeps returning null and searches again on each call.
                GameObject go = GameObject.Find("/PlayerMgr");
                if (go != null)
                {
                    s_Instance = go.GetComponent<PlayerMgr>();
                }
            }
            return s_Instance;
        }
    }

    private string m_curPlayerName;
    private string m_curPlayerGUID;

    void Start()
    {
        m_curPlayerName = PlayerPrefs.GetString("CurPlayerName");
        m_curPlayerGUID = PlayerPrefs.GetString("CurPlayerGuid");
    }

    public string CurPlayerName
    {
        get { return m_curPlayerName; }
    }

    public string CurPlayerGUID
    {
        get { return m_curPlayerGUID; }
    }
}
