/*
 * Loads a chapter's text and saved progress flags and serves them to the rest of the game through
 * a scene singleton. Start reads the strings CSV into per-item SceneObjectStrings plus a pool of
 * negative replies, merges saved state flags from GameSave, and, when a cinema CSV is set, keeps
 * its rows for lookup by key. Each CSV is replaced by a resource with a language prefix when one
 * exists. The Show methods find rows by scene item and pass their text to a DialogBox. AddState
 * and RemoveState save the flag list and notify registered listeners and the current minigame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

#region MiniGameData
public class InventoryItemDef {
	public Inventory_Items_t item;
	public GameObject gameObject;
	public int count = 1;
	public bool scaled = false;
}

public class ChapterData : MonoBehaviour {
	public TextAsset ChapterStringsCSV;
	public TextAsset ChapterCinemaCSV;

	/// <summary>
	/// Filled from CSV rows whose first cell is "negative"; NegativeStringIdx is the next entry
	/// ShowNegativeString will use.
	/// </summary>
	private List<string> NegativeStrings = new List<string>();
	private int NegativeStringIdx = 0;
	public MiniGame m_CurrentMiniGame;
	
	public ArrayList m_SceneObjectStrings = new ArrayList();
	public ArrayList m_StateChangeListeners = new ArrayList();
	public bool DebugCSVStrings = true;
	/// <summary>
	/// Cinema rows after the header, each kept as a full token list whose first cell is the key
	/// FindMovieLine matches.
	/// </summary>
	private List<ArrayList> movieLines = new List<ArrayList>();

	/// <summary>
	/// Set once ReadCSV finishes; the Notify methods also use it to hold back minigame updates
	/// until strings exist.
	/// </summary>
	bool bReadStrings = false;

	public List<States_t> m_states = new List<States_t>();
	
	public UnityEngine.Object[] Levels;
	public Inventory_Items_t[] ExistingInventory;

	public AudioClip OkClip;
	public AudioClip ClickClip;
	public AudioClip FoundClip;

	// singleton
	static ChapterData s_Instance = null;
	/// <summary>
	/// Searches for the first ChapterData in the scene and caches it. While none is found it
	/// searches again on every access and returns null, logging an error only in the editor.
	/// </summary>
	public static ChapterData instance {
		get {
			if (s_Instance==null)
			{
				s_Instance = (ChapterData)FindObjectOfType(typeof(ChapterData));
				if (s_Instance==null && Application.isEditor)
				{
					Debug.LogError("Could not locate a Chapter Data object. You have to have exactly one Chapter Data in the scene.");
				}
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// ReadStates merges saved flags only once. This flag is set even when GameSave is missing, so
	/// a GameSave that appears later is never read.
	/// </summary>
	bool bStatesRead = false;
	
	// Use this for initialization
	void Start () {
		// HasState, AddState or RemoveState may already have loaded the states, in which case
		// ReadStates does nothing here.
		ReadCSV();
		ReadStates();
		if (ChapterCinemaCSV != null ) {
			ReadCinemaCSV();
		}

	}

	void ReadStates() 
	{
		if (!bStatesRead) {
			if (GameSave.instance != null) {
				// Saved flags come back as ints and are cast straight to States_t.
				int[] states = GameSave.instance.ReadStates ();
				if (states != null) {
					for (int i=0; i < states.Length; i++) {
						States_t state = (States_t)states [i];
						m_states.Add (state);
					}
				}
			}
			bStatesRead = true;
		}
	}

	void ReadCinemaCSV() {
		
		TextAsset localizedChapterData = GetLocalizedCinemaTextAsset();
		Debug.Log (localizedChapterData);
		// The first line is a header and is dropped; every later line is kept.
		StringReader SR = new StringReader (localizedChapterData.text);
		int lineCount = 0;
		string nextLine =  string.Empty;
		while ((nextLine= SR.ReadLine())!=null) {
			ArrayList tokens = CSVParser.ParseLine(nextLine);
			if (lineCount != 0 ) {
				movieLines.Add(tokens);
			}
			lineCount++;
		}
	}

	/// <summary>
	/// Does a linear search that compares each row's first cell to k with exact, case-sensitive
	/// equality. It returns the whole row, key included, or null when nothing matches.
	/// </summary>
	public ArrayList FindMovieLine(string k) {
		for (int i=0; i < movieLines.Count; i++) {
			if ( (string)movieLines[i][0] == k ) {
				return movieLines[i];
			}
		}
		return null;
	}
	
	public void SetCurrentMiniGame( MiniGame mg ) {
		Debug.Log("SetCurrent Minigame");
		m_CurrentMiniGame = mg;
	}
	
	/// <summary>
	/// Listeners must not register or unregister inside StateChanged or InventoryChanged, because
	/// changing this ArrayList during the Notify methods' foreach throws.
	/// </summary>
	public void RegisterStateListener( ActionOnStateChange theListener ) {
		m_StateChangeListeners.Add( theListener );
	}
	
	public void UnregisterStateListener( ActionOnStateChange theListener ){
		m_StateChangeListeners.Remove( theListener );
	}


	/// <summary>
	/// The header's cells are matched case-insensitively against action names to map column index
	/// to action; columns with any other header get no entry, so their data is ignored. In later
	/// rows, column 1 is the numeric scene item. For example, header "key,id,look,look,hint" with
	/// row "a,12,Hi,Yo,Try" gives item 12 with Look [Hi, Yo] and Hints [Try].
	/// </summary>
	void ReadCSV () {
		if (bReadStrings) {
			return;
		}

		TextAsset localizedChapterData = GetLocalizedTextAsset();
		StringReader SR = new StringReader (localizedChapterData.text);
		string nextLine = string.Empty;
		Dictionary <int, StringAction_t> actionDict = null;
		
		int lineNumber = 0;
		while ((nextLine  = SR.ReadLine()) != null) {
			
			if (actionDict == null) {
				ArrayList tokens = CSVParser.ParseLine(nextLine);
				int i = 0;
				actionDict = new Dictionary<int, StringAction_t> ();
				foreach (string s in tokens) {
					if (string.Compare ("hint", s, true) == 0) {
						actionDict [i] = StringAction_t.hint;
					} else if (string.Compare ("look", s, true) == 0) {
						actionDict [i] = StringAction_t.look;
					} else if (string.Compare ("look1", s, true) == 0) {
						actionDict [i] = StringAction_t.look1;
					} else if (string.Compare ("look2", s, true) == 0) {
						actionDict [i] = StringAction_t.look1;
					} else if (string.Compare ("pickup", s, true) == 0) {
						actionDict [i] = StringAction_t.pickup;
					} else if (string.Compare ("not_enough_to_drop", s, true) == 0) {
						actionDict [i] = StringAction_t.not_enough_to_drop;
					}
					i++;
				}
				lineNumber++;
				continue;
			}
			// Lines of zero or one character are skipped.
			if (nextLine.Length <= 1) {
				lineNumber++;
				continue;
			}
			
			ArrayList token = CSVParser.ParseLine(nextLine);
			if ((string)token [0] == "negative") {
				for (int i = 1; i < token.Count; i++) {
					string newString = (string)token[i];
					NegativeStrings.Add (newString);
				}
			} else if (token.Count > 2) {
				SceneObjectStrings newStrings = new SceneObjectStrings ();
				for (int i = 1; i < token.Count; i++) {
					StringAction_t action;
					string newString = (string)token [i];
					if (i == 1) {
						// Convert.ToInt32 throws FormatException when column 1 is not an integer,
						// which ends the whole read.
						newStrings.scene_item = (Scene_Items_t)Convert.ToInt32 (newString);
					} else if (actionDict.TryGetValue (i, out action))
					{
						switch (action) {
						case StringAction_t.pickup:
							newStrings.pickup = newString;
							break;
						case StringAction_t.hint:
							newStrings.AddHint (newString);
							break;
						case StringAction_t.look:
							newStrings.AddLook (newString);
							break;
						case StringAction_t.look1:
							newStrings.AddLook1 (newString);
							break;
						case StringAction_t.look2:
							newStrings.AddLook2 (newString);
							break;
						case StringAction_t.not_enough_to_drop:
							newStrings.not_enough_to_drop = newString;
							break;
						}
					}
				}
				// Several rows may share a scene item, and the Show methods act on every match.
				m_SceneObjectStrings.Add (newStrings);
			}
			lineNumber++;
		}
		
		bReadStrings = true;
	}

	/// <summary>
	/// Builds the resource name from a language prefix plus the default asset's name, checking
	/// German, French, Italian, Spanish and Japanese in that order. If that resource is missing, or
	/// no listed language applies, the method returns ChapterStringsCSV. For example, French with
	/// asset ch1 loads fr_ch1.
	/// </summary>
	TextAsset GetLocalizedTextAsset() {
		TextAsset localizedChapterData = null;
		if ( Utils.IsGerman()) {
			string localizedCSVPath = "de_" + ChapterStringsCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		} else if ( Utils.IsFrench() ) {
			string localizedCSVPath = "fr_" + ChapterStringsCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		} else if (Utils.IsItalian()) {
			string localizedCSVPath = "it_" + ChapterStringsCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		} else if (Utils.IsSpanish()) {
			string localizedCSVPath = "sp_" + ChapterStringsCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		} else if (Utils.IsJapanese()) {
			string localizedCSVPath = "jp_" + ChapterStringsCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		}
		
		if (localizedChapterData == null) {
			localizedChapterData = ChapterStringsCSV;
		}
		
		return localizedChapterData;
	} 

	/// <summary>
	/// Uses the same language lookup as GetLocalizedTextAsset, applied to ChapterCinemaCSV.
	/// </summary>
	TextAsset GetLocalizedCinemaTextAsset() {
		TextAsset localizedChapterData = null;
		if ( Utils.IsGerman()) {
			string localizedCSVPath = "de_" + ChapterCinemaCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		} else if ( Utils.IsFrench() ) {
			string localizedCSVPath = "fr_" + ChapterCinemaCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		} else if (Utils.IsItalian()) {
			string localizedCSVPath = "it_" + ChapterCinemaCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		} else if (Utils.IsSpanish()) {
			string localizedCSVPath = "sp_" + ChapterCinemaCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		} else if (Utils.IsJapanese()) {
			string localizedCSVPath = "jp_" + ChapterCinemaCSV.name;
			Debug.Log("loading string resrc " + localizedCSVPath );
			localizedChapterData = Resources.Load( localizedCSVPath, typeof(TextAsset)) as TextAsset;
		}
		
		if (localizedChapterData == null) {
			localizedChapterData = ChapterCinemaCSV;
		}
		
		return localizedChapterData;
	} 
	

	/// <summary>
	/// Cycles through the pool. With three strings, successive calls show indexes 0, 1 and 2, then
	/// wrap back to 0. An empty pool shows nothing.
	/// </summary>
	public void ShowNegativeString( DialogBox theBox ) {
		if (NegativeStrings.Count == 0) {
			return;
		}
		DialogBox.ShowText(theBox, NegativeStrings[NegativeStringIdx]);
		NegativeStringIdx++;
		if (NegativeStringIdx >= NegativeStrings.Count) {
			NegativeStringIdx = 0;
		}
	}

	/// <summary>
	/// Shows the pickup text of each matching row that has a non-empty pickup.
	/// </summary>
	public void ShowPickupString( DialogBox theBox, Scene_Items_t item) {
		foreach (SceneObjectStrings s in m_SceneObjectStrings ) {
			if ( s.scene_item == item && s.pickup != null && s.pickup.Length > 0 ) {
				DialogBox.ShowText(theBox, s.pickup);
			}
		}
	}

	/// <summary>
	/// Each matching row keeps its own place in its Look list, so repeated calls step through that
	/// row's lines.
	/// </summary>
	public void ShowLookString( DialogBox theBox, Scene_Items_t item) {
		foreach (SceneObjectStrings s in m_SceneObjectStrings ) {
			if ( s.scene_item == item ) {
				s.ShowLookString(theBox);
			}
		}
	}

	public void ShowLook1String( DialogBox theBox, Scene_Items_t item) {
		foreach (SceneObjectStrings s in m_SceneObjectStrings ) {
			if ( s.scene_item == item ) {
				s.ShowLook1String(theBox);
			}
		}
	}

	public void ShowLook2String( DialogBox theBox, Scene_Items_t item) {
		foreach (SceneObjectStrings s in m_SceneObjectStrings ) {
			if ( s.scene_item == item ) {
				s.ShowLook2String(theBox);
			}
		}
	}

	/// <summary>
	/// idx selects one hint per matching row. Rows with no hints, too few hints or an empty hint at
	/// idx are passed over.
	/// </summary>
	public void ShowHintString( DialogBox theBox, Scene_Items_t item, int idx) {
		Debug.Log("ShowHintString:" + item);
		foreach (SceneObjectStrings s in m_SceneObjectStrings ) {
			if ( s.scene_item == item && s.Hints != null && s.Hints.Count > idx && s.Hints[idx].Length > 0) {
				Debug.Log("ShowHint String" + idx);
				DialogBox.ShowText(theBox, s.Hints[idx]);
			}
		}
	}

	public void ShowNotEnoughInventoryString( DialogBox theBox, Scene_Items_t item)
	{
		Debug.Log("ShowHintString:" + item);
		foreach (SceneObjectStrings s in m_SceneObjectStrings ) {
			if ( s.scene_item == item && s.not_enough_to_drop.Length > 0 ) {
				DialogBox.ShowText(theBox, s.not_enough_to_drop);
			}
		}
	}

	/// <summary>
	/// The hint case asks for hint index 0.
	/// </summary>
	public void ShowString( DialogBox theBox, Scene_Items_t item, StringAction_t action, Inventory_Items_t inv) {
		switch (action) {
			case StringAction_t.pickup:
			ShowPickupString(theBox, item);
			break;
			case StringAction_t.look:
			ShowLookString(theBox, item);
			break;
			case StringAction_t.look1:
			ShowLook1String(theBox, item);
			break;
		case StringAction_t.look2:
			ShowLook1String(theBox, item);
			break;
			case StringAction_t.hint:
			ShowHintString(theBox, item, 0);
			break;
		case StringAction_t.not_enough_to_drop:
			ShowNotEnoughInventoryString(theBox, item);
			break;
		}
	}

	/// <summary>
	/// Loads saved states first, so the answer holds even before Start has run.
	/// </summary>
	public bool HasState( States_t inState ) {
		ReadStates ();
		foreach (States_t s in m_states) {
			if (inState == s) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A state already in the list returns without saving or notifying.
	/// </summary>
	public void AddState( States_t inState ) {
		ReadStates ();
		foreach (States_t s in m_states) {
			if (inState == s) {
				return;
			}
		}
		
		m_states.Add( inState );
		NotifyStateChanged( inState );
	}

	/// <summary>
	/// Saves the whole list, then calls each listener, and then refreshes the current minigame.
	/// </summary>
	public void NotifyStateChanged( States_t inState ) {
		if ( GameSave.instance != null ) {
			GameSave.instance.WriteStates( m_states );
		}
		foreach (ActionOnStateChange aosc in m_StateChangeListeners) {
			aosc.StateChanged( inState );
		}
		if ( bReadStrings && m_CurrentMiniGame != null ) {
			Debug.Log("ChapterData.UpdateMiniGame");
			m_CurrentMiniGame.UpdateMiniGame();
		}
	}
	
	/// <summary>
	/// Saves the inventory held by InventoryController, then notifies in the same order as
	/// NotifyStateChanged.
	/// </summary>
	public void NotifyInventoryChanged( Inventory_Items_t item ) {
		if (GameSave.instance != null) {
			GameSave.instance.SaveInventory(InventoryController.instance.Inventory);
		}

		foreach (ActionOnStateChange aosc in m_StateChangeListeners) {
			aosc.InventoryChanged( item );
		}
		if ( bReadStrings && m_CurrentMiniGame != null ) {
			m_CurrentMiniGame.UpdateMiniGame();
		}
	}

	/// <summary>
	/// Removes the first match and notifies. The break right after RemoveAt is required, because
	/// the foreach throws if it steps on over a changed list. A state that is absent sends no
	/// notification.
	/// </summary>
	public void RemoveState( States_t inState ) {
		ReadStates ();
		int index = 0;
		foreach (States_t s in m_states) {
			if (inState == s) {
				m_states.RemoveAt(index);

				// update and save state again
				NotifyStateChanged( inState );
				break;
			}
			index++;
		}
	}
}
[Serializable]
public class InventoryPrecondition {

	public Inventory_Items_t Inventory;
	public StringAction_t StringAction;
	public int InventoryCount = 1;
}
[Serializable]
public class StatePrecondition {
	
	public States_t State;
	public StringAction_t StringAction;
}

[Serializable]
public class Precondition {

	public InventoryPrecondition Inventory;
	public StatePrecondition State;

}

[System.Serializable]
public class ConditionalStringAction {
	public ConditionHelper Conds;
	public ShowString str;
	
	/// <summary>
	/// Shows str when Conds.CheckConditions passes. If the check fails but hands back a
	/// Precondition through pre, Conds shows that precondition's string instead. Returns whether
	/// either path showed something.
	/// </summary>
	public bool TryShowString( DialogBox theBox, Inventory_Items_t inv ) {
		bool bShowed = false;

		Precondition pre = null;
		if (Conds.CheckConditions( ref pre )) {
			str.Show( theBox, inv );
			bShowed = true;
		} else if ( pre != null ) {
			bShowed = Conds.ShowString(theBox, pre, str.scene_item, inv); 
		}

		return bShowed;
	}
}

public class SceneObjectStrings {
	public Scene_Items_t scene_item;
	public string pickup = string.Empty;
	/// <summary>
	/// Stays null until AddHint first runs, so readers must check for null, as ShowHintString does.
	/// </summary>
	public List<string> Hints;
	public string not_enough_to_drop = string.Empty;
	public List<string> Look = new List<string>();
	public List<string> Look1 = new List<string>();
	public List<string> Look2 = new List<string>();
	public int lookCount = 0;
	public int look1Count = 0;
	public int look2Count = 0;

	/// <summary>
	/// Empty cells are dropped, so no empty hint comes from the CSV.
	/// </summary>
	public void AddHint(string s ) {
		if (Hints == null) {
			Hints = new List<string>();
		}
		if (s.Length > 0) {
			Hints.Add(s);
		}
	}

	public void AddLook1(string s) {
		if (Look1 == null) {
			Look1 = new List<string>();
		}
		if (s.Length > 0) {
			Look1.Add (s);
		}
	}
	
	public void AddLook2(string s) {
		if (Look2 == null) {
			Look2 = new List<string>();
		}
		if (s.Length > 0) {
			Look2.Add (s);
		}
	}
	
	public void AddLook(string s) {
		if (s.Length > 0) {
			Look.Add (s);
		}
	}

	/// <summary>
	/// Shows the next line and wraps to 0 after the last one. With Look [a, b], calls show a, then
	/// b, then a again. An empty list shows nothing.
	/// </summary>
	public void ShowLookString( DialogBox theBox ) {
		if (lookCount < Look.Count) {
			DialogBox.ShowText( theBox, Look[lookCount]);
			lookCount++;
		}
		if (lookCount >= Look.Count ) {
			lookCount = 0;
		}
	}
	/// <summary>
	/// Look1 is empty, and shows nothing, unless the CSV had a look1 or look2 column.
	/// </summary>
	public void ShowLook1String( DialogBox theBox ) {
		if (look1Count < Look1.Count) {
			DialogBox.ShowText( theBox, Look1[look1Count]);
			look1Count++;
		}
		if (look1Count >= Look1.Count) {
			look1Count = 0;
		}
	}
	public void ShowLook2String( DialogBox theBox ) {
		if (look2Count < Look2.Count) {
			DialogBox.ShowText( theBox, Look2[look2Count]);
			look2Count++;
		}
		if (look2Count >= Look2.Count) {
			look2Count = 0;
		}
	}

}
#endregion
