/*
 * Stores player profiles, per-player settings and per-chapter progress in PlayerPrefs, each under
 * a key built from a prefix. A singleton found lazily loads the player list once, through
 * CheckReadPlayerList, and most accessors call that check first. PlayerKey joins the current
 * player's GUID, a mode prefix and the game count. PrefKey also adds ChapterName, so chapter data
 * is scoped to player, chapter, mode and game. In TimeMode each chapter write also records its key
 * in an indexed list, and switching into TimeMode deletes every key in that list. Profiles are
 * saved as two parallel string arrays, one of names and one of GUIDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A profile entry. Only the GUID identifies the player and prefixes their keys; NewGameForPlayer
/// replaces it in place, and names may repeat.
/// </summary>
public class PlayerData
{
    public string playerGUID = string.Empty;

    public string playerName = string.Empty;


    public PlayerData(string _playerName, string _playerGuid)
    {
        playerGUID = _playerGuid;
        playerName = _playerName;
    }
}

internal class GameSave : MonoBehaviour
{
    /// <summary>
    /// Stays null until the instance getter first finds a GameSave in the scene.
    /// </summary>
    private static GameSave s_Instance = null;
    /// <summary>
    /// When set, loading also stores ChapterName as the current chapter under PlayerKey.
    /// </summary>
    public bool SaveChapterOnLoad;
    public string CurrentPlayerGUID;

    /// <summary>
    /// Copy of GamePlayMode taken in UpdatePlayerPrefix; SaveKeyForPlayer checks this copy instead
    /// of reading PlayerPrefs.
    /// </summary>
    public GameMode cachedPlayMode;

    public string ChapterName = string.Empty;
    private List<PlayerData> Players = new List<PlayerData>();

    public static GameSave instance
    {
        get
        {
            // The scene is searched only while nothing is cached; with no GameSave present this
            // returns null, so the static members need one in the scene.
            if (s_Instance == null)
            {
                s_Instance = UnityEngine.Object.FindObjectOfType(typeof(GameSave)) as GameSave;
            }

            return s_Instance;
        }
    }

    public static bool FreemiumEnabled
    {
        // An unset value reads as 1, so freemium counts as on; the key is per PlayerKey, e.g.
        // "abchard2freemium_on".
        get { return PlayerPrefs.GetInt(PlayerKey + "freemium_on", 1) != 0; }
        set
        {
            if (value)
                PlayerPrefs.SetInt(PlayerKey + "freemium_on", 1);
            else
                PlayerPrefs.SetInt(PlayerKey + "freemium_on", 0);
        }
    }

    /// <summary>
    /// A global setting: the key carries no PlayerKey prefix, and an unset value reads as mode 0.
    /// </summary>
    public static GameMode GamePlayMode
    {
        get
        {
            return (GameMode) PlayerPrefs.GetInt("GamePlayMode", 0);
        }
        set
        {
            // The value is stored first because UpdatePlayerPrefix reads it back through the
            // getter to choose the prefix and the game count.
            PlayerPrefs.SetInt("GamePlayMode", (int) value);
            instance.UpdatePlayerPrefix();

            // Runs after the prefix update, so it clears the keys recorded under the new timed
            // PlayerKey and a timed run starts with empty chapter data.
            if (value == GameMode.TimeMode)
                instance.ClearPlayerKeys();
        }
    }

    public static bool Handidness
    {
        // Unlike the other flags this one defaults to 0 (off) when unset.
        get { return PlayerPrefs.GetInt(PlayerKey + "righthanded_on", 0) != 0; }
        set
        {
            if (value)
                PlayerPrefs.SetInt(PlayerKey + "righthanded_on", 1);
            else
                PlayerPrefs.SetInt(PlayerKey + "righthanded_on", 0);
        }
    }

    public static bool TutorialsEnabled
    {
        get { return PlayerPrefs.GetInt(PlayerKey + "tutorial_on", 1) != 0; }
        set
        {
            if (value)
                PlayerPrefs.SetInt(PlayerKey + "tutorial_on", 1);
            else
                PlayerPrefs.SetInt(PlayerKey + "tutorial_on", 0);
        }
    }

    public static bool CheatsEnabled
    {
        get { return PlayerPrefs.GetInt(PlayerKey + "cheatmode", 1) != 0; }
        set
        {
            if (value)
                PlayerPrefs.SetInt(PlayerKey + "cheatmode", 1);
            else
                PlayerPrefs.SetInt(PlayerKey + "cheatmode", 0);
        }
    }

    public static bool HintsEnabled
    {
        get { return PlayerPrefs.GetInt(PlayerKey + "hints_on", 1) != 0; }
        set
        {
            if (value)
                PlayerPrefs.SetInt(PlayerKey + "hints_on", 1);
            else
                PlayerPrefs.SetInt(PlayerKey + "hints_on", 0);
        }
    }

    public static int PlayerScore
    {
        // Per PlayerKey, so the score reads 0 again once the mode or the game count changes.
        get { return PlayerPrefs.GetInt(PlayerKey + "score", 0); }
        set { PlayerPrefs.SetInt(PlayerKey + "score", value); }
    }

    public static string PlayerURL
    {
        get { return PlayerPrefs.GetString(PlayerKey + "playerURL"); }
        set { PlayerPrefs.SetString(PlayerKey + "playerURL", value); }
    }

    // Use this for initialization
    private void Start()
    {
        // Start then reads the GUID and the players again; ReadPlayers clears the list before
        // refilling it, so the repeat does not duplicate entries.
        CheckReadPlayerList();

        CurrentPlayerGUID = PlayerPrefs.GetString("CurrentPlayerGUID", "_Default");

        ReadPlayers();

        if (SaveChapterOnLoad)
        
            WriteCurrentChapter();
        
    }

    /// <summary>
    /// "hard", "timed" or empty; it goes into PlayerKey, PrefKey and the beat_count key, so each
    /// mode keeps separate data.
    /// </summary>
    public string PlayerModePrefix = string.Empty;
    /// <summary>
    /// Cached beat_count for the current player and mode; starts at 1 and is refreshed by
    /// UpdatePlayerPrefix.
    /// </summary>
    private int gameCount = 1;

    private void UpdatePlayerPrefix()
    {
        // Example: HardMode gives "hard", then the count is read from GUID + "hard" + "beat_count"
        // with a default of 1. This has to run again whenever CurrentPlayerGUID changes.
        cachedPlayMode = GamePlayMode;
        if (cachedPlayMode == GameMode.HardMode)
            PlayerModePrefix = "hard";
        else if (cachedPlayMode == GameMode.TimeMode)
            PlayerModePrefix = "timed";
        else
            PlayerModePrefix = string.Empty;

        gameCount = GetPlayerGameCountFromPref();
    }

    private void CheckReadPlayerList()
    {
        // The body runs once per GameSave instance; later calls return at once.
        if (!bReadPlayerList)
        {
            
            // the following two functions SHOULD read the information even when this is a fresh
            // install of the game.  In that case the ReadPlayers will simple have a list with a 
            // single Player of _Default.
            CurrentPlayerGUID = PlayerPrefs.GetString("CurrentPlayerGUID", "_Default");
            ReadPlayers();

            UpdatePlayerPrefix();

            // Set before WriteCurrentChapter, because that call reaches PlayerKey, which calls
            // this method again; with the flag already set the nested call returns at once.
            bReadPlayerList = true;

            if (SaveChapterOnLoad)
            {
                WriteCurrentChapter();
            }
        }
    }

    /// <summary>
    /// Gives the current player a new GUID and keeps the name, so every key built from the GUID
    /// (settings, chapter data, beat_count) starts unset. If the current GUID is not in the list,
    /// for example "_Default", nothing is changed or written.
    /// </summary>
    public void NewGameForPlayer()
    {
        instance.CheckReadPlayerList();
        foreach (PlayerData pd in Players)
        {
            if (pd.playerGUID == CurrentPlayerGUID)
            {
                CurrentPlayerGUID = System.Guid.NewGuid().ToString();
                pd.playerGUID = CurrentPlayerGUID;
                CurrentPlayerName = pd.playerName;
                WritePlayerInfo();
                return;
            }
        }
    }

    public void WriteCurrentChapter()
    {
        // Stored under PlayerKey, not PrefKey, so there is one current chapter per player, mode
        // and game count.
        PlayerPrefs.SetString(PlayerKey + "CurrentChapter", ChapterName);
    }

    public string GetCurrentChapter()
    {
        return PlayerPrefs.GetString(PlayerKey + "CurrentChapter", string.Empty);
    }

    /// <summary>
    /// A fresh GUID is generated for each call. The list is saved even when the current player
    /// stays the same.
    /// </summary>
    public void AddPlayer(string playerName, bool makeCurrentPlayer)
    {
        instance.CheckReadPlayerList();
        PlayerData pd = new PlayerData(playerName,System.Guid.NewGuid().ToString());
        Players.Add(pd);
        if (makeCurrentPlayer)
        {
            CurrentPlayerGUID = pd.playerGUID;
            CurrentPlayerName = pd.playerName;
        }

        WritePlayerInfo();
    }

    public void SetCurrentPlayer(string playerGUID)
    {
        instance.CheckReadPlayerList();

        foreach (PlayerData pd in Players)
        {
            if (pd.playerGUID == playerGUID)
            {
                CurrentPlayerGUID = pd.playerGUID;
                CurrentPlayerName = pd.playerName;
                WritePlayerInfo();
                return;
            }
        }
    }

    /// <summary>
    /// Returns the live list, not a copy; changes a caller makes are saved only at the next
    /// WritePlayerInfo.
    /// </summary>
    public List<PlayerData> GetPlayers()
    {
        return Players;
    }

    public void RemovePlayer(string playerGUID)
    {
        int idx;
        // idx ends equal to Players.Count when no GUID matches; the list is still rewritten in
        // that case.
        for ( idx = 0; idx < Players.Count; idx++) 
        {
            if (Players[idx].playerGUID == playerGUID)
            {
                break;
            }
        }
        if (idx < Players.Count)
        {
            // Removing the current player switches to "_Default", so later keys are built from
            // that GUID.
            if (CurrentPlayerGUID == playerGUID)
            {
                CurrentPlayerGUID = "_Default";
                CurrentPlayerName = "_Default";
            }
            Players.RemoveAt(idx);
        }
        WritePlayerInfo();
    }

    /// <summary>
    /// Names and GUIDs are saved as two parallel arrays; with no players both keys are deleted
    /// rather than written empty. The cached game count is refreshed for the current player.
    /// </summary>
    private void WritePlayerInfo()
    {
        // UpdatePlayerPrefix runs after the GUID changes, so the cached game count belongs to the
        // player who is now current.
        PlayerPrefs.SetString("CurrentPlayerGUID", CurrentPlayerGUID);
        UpdatePlayerPrefix();

        if (Players.Count != 0)
        {
            // Index i of both arrays describes the same player, and ReadPlayers pairs them by that
            // index.
            string[] nameArr = new string[Players.Count];
            string[] guidArr = new string[Players.Count];
            for (int idx = 0; idx < Players.Count; idx++)
            {
                nameArr[idx] = Players[idx].playerName;
                guidArr[idx] = Players[idx].playerGUID;
            }
            GameDataSaver.WriteStringArray("Players", nameArr);
            GameDataSaver.WriteStringArray("PlayerGUIDs", guidArr);

        }
        else
        {
            PlayerPrefs.DeleteKey("Players");
            PlayerPrefs.DeleteKey("PlayerGUIDs");
        }
    }

    private void ReadPlayers()
    {
        // If either array is missing, the list in memory is left as it is; on a fresh install it
        // stays empty and CurrentPlayerName stays "_Default".
        if (PlayerPrefs.HasKey("Players") && PlayerPrefs.HasKey("PlayerGUIDs"))
        {
            string[] nameArr = GameDataSaver.ReadStringArray("Players");
            string[] guidArr = GameDataSaver.ReadStringArray("PlayerGUIDs");
            Players.Clear();
            // Pairs are read up to the shorter array: 3 names and 2 GUIDs give 2 players.
            for (int idx = 0; idx < nameArr.Length && idx < guidArr.Length; idx++)
            {
                PlayerData pd = new PlayerData(nameArr[idx], guidArr[idx]);
                Players.Add(pd);
                // Restores the name of the saved current player; if no GUID matches,
                // CurrentPlayerName keeps its value.
                if (pd.playerGUID == CurrentPlayerGUID)
                {
                    CurrentPlayerName = pd.playerName;
                }
            }
        }
    }

    public string PlayerName
    {
        get
        {
            instance.CheckReadPlayerList();
            return CurrentPlayerName;
        }
    }

    public string PlayerGUID
    {
        get
        {
            instance.CheckReadPlayerList();
            return CurrentPlayerGUID;
        }
    }

    public string CurrentPlayerName = "_Default";
	
    private bool bReadPlayerList = false;

    /// <summary>
    /// Key example: PrefKey "abcCh1hard2" and objId "door" give "abcCh1hard2doorSH"; the bool is
    /// stored as 1 or 0.
    /// </summary>
    public void WriteShowHideState(string objId, bool bShowState)
    {
        SaveKeyForPlayer(PrefKey + objId + "SH");
        PlayerPrefs.SetInt(PrefKey + objId + "SH", Convert.ToInt32(bShowState));
    }

    public bool ReadShowHideState(string objId, out bool bValue)
    {
        // -1 marks a key that was never written: bValue falls back to true and the method returns
        // false, so callers can tell a saved value from the default.
        int state = PlayerPrefs.GetInt(PrefKey + objId + "SH", -1);
        if (state == -1)
        {
            bValue = true;
            return false;
        }
        bValue = state == 0 ? false : true;
        return true;
    }
	
 	public void WriteLevel(string levelIndex)
    {
        PlayerPrefs.SetString(PrefKey + "LEVEL", levelIndex);
		SaveKeyForPlayer(PrefKey + "LEVEL");
    }

    /// <summary>
    /// Returns defaultLevel when nothing has been written for this player, chapter, mode and game.
    /// </summary>
    public string ReadLevel(string defaultLevel)
    {
        return PlayerPrefs.GetString(PrefKey + "LEVEL", defaultLevel);
    }

    public void WriteMovedState(string objId, bool bMoved)
    {
        PlayerPrefs.SetInt(PrefKey + objId + "MV", Convert.ToInt32(bMoved));
		SaveKeyForPlayer(PrefKey + objId + "MV");
    }

    public bool ReadMovedState(string objId, out bool bMoved)
    {
        // Same -1 convention as ReadShowHideState: when nothing is saved, bMoved is true and the
        // result is false.
        int state = PlayerPrefs.GetInt(PrefKey + objId + "MV", -1);
        if (state == -1)
        {
            bMoved = true;
            return false;
        }
        bMoved = state == 0 ? false : true;
        return true;
    }

    public void SaveInventory(List<InvItem> Inventory)
    {
        // A null or empty inventory is written as empty strings in both keys; both keys are still
        // recorded below for TimeMode.
        if (Inventory == null || Inventory.Count == 0)
        {
            PlayerPrefs.SetString(PrefKey + "Inv", string.Empty);
            PlayerPrefs.SetString(PrefKey + "InvCount", string.Empty);
        }
        else
        {
            int[] InvIds = new int[Inventory.Count];
            int[] InvCounts = new int[Inventory.Count];

            // Create intarrays
            int idx = 0;
            // Positions pair IDs with counts: items (ID 3, count 2) and (ID 7, count 1) give Inv
            // [3, 7] and InvCount [2, 1].
            foreach (InvItem item in Inventory)
            {
                InvIds[idx] = (int)item.ID;
                InvCounts[idx] = item.Count;
                idx++;
            }

            GameDataSaver.WriteIntArray(PrefKey + "Inv", InvIds);
            GameDataSaver.WriteIntArray(PrefKey + "InvCount", InvCounts);
        }
        SaveKeyForPlayer(PrefKey + "Inv");
        SaveKeyForPlayer(PrefKey + "InvCount");
    }

    /// <summary>
    /// InvIds[i] goes with InvCounts[i], in the order SaveInventory wrote them.
    /// </summary>
    public void ReadInventory(out int[] InvIds, out int[] InvCounts)
    {
        InvIds = null;
        InvCounts = null;
        InvIds = GameDataSaver.ReadIntArray(PrefKey + "Inv");
        InvCounts = GameDataSaver.ReadIntArray(PrefKey + "InvCount");
    }

    public int[] ReadStates()
    {
        Debug.Log("ReadStates:PrefKey" + PrefKey);
        return GameDataSaver.ReadIntArray(PrefKey + "States");
    }

    public void WriteStates(List<States_t> states)
    {
        int[] _states = new int[states.Count];
        int idx = 0;
        foreach (States_t state in states)
        {
            // Each state is saved as its enum integer, in list order.
            _states[idx] = (int)state;
            idx++;
        }
        Debug.Log("WriteStates:PrefKey" + PrefKey);
        GameDataSaver.WriteIntArray(PrefKey + "States", _states);
        SaveKeyForPlayer(PrefKey + "States");
    }

    public bool ReadVector3(string objId, ref Vector3 v)
    {
        string s = PlayerPrefs.GetString(PrefKey + objId + "V3");
        // v is passed by ref, so it keeps the caller's value when nothing is saved; an unset key
        // reads as an empty string, and false is returned.
        if (s != null && s.Length > 0)
        {
            v = GameDataSaver.ParseVector3(s);
            Debug.Log("VectorRead: " + v);
            return true;
        }
        return false;
    }

    public void WriteVector3(string objId, Vector3 v)
    {
        GameDataSaver.WriteVector3(PrefKey + objId + "V3", v);
        SaveKeyForPlayer(PrefKey + objId + "V3");
        Debug.Log("VectorWrite: " + v);
    }

    public void SetChapterStringList(string key, List<string> list)
    {
        string[] arr = new string[list.Count];
        for (int idx = 0; idx < list.Count; idx++)
        {
            arr[idx] = list[idx];
        }
        GameDataSaver.WriteStringArray(instance.PrefKey + key, arr);
        SaveKeyForPlayer(instance.PrefKey + key);
    }

    public List<string> GetChapterStringList(string key)
    {
        string[] arr = GameDataSaver.ReadStringArray(instance.PrefKey + key);
        List<string> list = new List<string>();
        for (int idx = 0; idx < arr.Length; idx++)
        {
            list.Add(arr[idx]);
        }
        return list;
    }

    /// <summary>
    /// The static chapter accessors build their keys from the singleton's PrefKey; each setter
    /// records its key for TimeMode clearing before writing.
    /// </summary>
    public static int GetChapterInt(string key, int val = 0)
    {
        return PlayerPrefs.GetInt(instance.PrefKey + key, val);
    }

    public static void SetChapterInt(string key, int val)
    {
		instance.SaveKeyForPlayer(instance.PrefKey + key);
        PlayerPrefs.SetInt(instance.PrefKey + key, val);
    }

    public static float GetChapterFloat(string key, float val)
    {
        return PlayerPrefs.GetFloat(instance.PrefKey + key, val);
    }

    public static void SetChapterFloat(string key, float val)
    {
		instance.SaveKeyForPlayer(instance.PrefKey + key);
        PlayerPrefs.SetFloat(instance.PrefKey + key, val);
    }

    public static string GetChapterString(string key, string val)
    {
        return PlayerPrefs.GetString(instance.PrefKey + key, val);
    }

    public static void SetChapterString(string key, string val)
    {
		instance.SaveKeyForPlayer(instance.PrefKey + key);
        PlayerPrefs.SetString(instance.PrefKey + key, val);
    }

    /// <summary>
    /// Layout under PlayerKey: num_active_keys holds a count n, and active_keys0 to
    /// active_keys(n-1) hold the recorded key names.
    /// </summary>
    private static string ActiveKeysStr = "active_keys";
    private static string NumActiveKeysStr = "num_active_keys";

    public void SaveKeyForPlayer(string key)
    {
        // Only TimeMode records keys. Example: with a count of 0, key "X" goes to PlayerKey +
        // "active_keys0" and the count becomes 1. Saving the same key again adds a second entry.
        if (cachedPlayMode == GameMode.TimeMode)
        {
            int numActive = PlayerPrefs.GetInt(PlayerKey + NumActiveKeysStr, 0);
            PlayerPrefs.SetString(PlayerKey + ActiveKeysStr + numActive.ToString(), key);
            ++numActive;
            PlayerPrefs.SetInt(PlayerKey + NumActiveKeysStr, numActive);
        }
    }

    public void ClearPlayerKeys()
    {
        int numActive = PlayerPrefs.GetInt(PlayerKey + NumActiveKeysStr, 0);
        Debug.Log("ClearPlayerKeys number of keys" + numActive);
        // Deletes each recorded key, then the slot that held its name, then resets the count to 0,
        // so a second call finds nothing.
        for(int index = 0; index < numActive; ++index)
        {
            var checkThis = PlayerPrefs.GetString(PlayerKey + ActiveKeysStr + index.ToString());
            if (checkThis.Length > 0)
            {
                PlayerPrefs.DeleteKey(checkThis);
            }
            PlayerPrefs.DeleteKey(PlayerKey + ActiveKeysStr + index.ToString());
        }
        PlayerPrefs.SetInt(PlayerKey + NumActiveKeysStr, 0);
    }

    private int GetPlayerGameCountFromPref()
    {
        // The game count is not part of this key, so the count can be read before PlayerKey is
        // built from it.
        return PlayerPrefs.GetInt(CurrentPlayerGUID + PlayerModePrefix + "beat_count", 1);
    }

    public int PlayerGameCount
    {
        get
        {
            CheckReadPlayerList();
            return gameCount;
        }
        set
        {
            // After the count changes, PlayerKey and PrefKey change too, so later reads and writes
            // use a fresh set of keys.
            PlayerPrefs.SetInt(instance.PlayerGUID + instance.PlayerModePrefix + "beat_count", value);
            gameCount = value;
        }
    }

    public static string PlayerKey
    {
        get
        {
            instance.CheckReadPlayerList();
            // Example: GUID "abc", HardMode and count 2 give "abchard2", and setting keys append
            // to it, e.g. "abchard2score".
            return instance.PlayerGUID + instance.PlayerModePrefix + instance.PlayerGameCount.ToString();
        }
    }
    private string PrefKey
    {
        get
        {
            CheckReadPlayerList();
            // ChapterName sits between the GUID and the mode prefix: "abc" + "Ch1" + "" + "1"
            // gives "abcCh11".
            return PlayerGUID + ChapterName + PlayerModePrefix + PlayerGameCount.ToString();
        }
    }
}
