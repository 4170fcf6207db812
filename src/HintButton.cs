/*
 * Holds the player's hint count, from zero to six, saves it to the chapter as numberofhints and
 * draws it as bullets on a rotating holder. AddHint and RemoveHint change the count and redraw,
 * and checkHintState asks the scene controller to show a hint when one is allowed. Other scripts
 * reach the single button through instance.
 */
using UnityEngine;

public class HintButton : MonoBehaviour
{
	public SceneController HintManager;
	public Rotator Holder;
	public GameObject[] Bullets;
	public int NumberOfHints;
	public GameObject HintShot;
	public bool usingHint;
	public bool gettingHint;
    private float hintStartTime = 0f;
	public AudioClip HintUsed;
	public AudioClip HintPickup;
	public ShowHide glow;

	private static HintButton hint_Instance = null;
	public static HintButton instance
	{
		get
		{
			// The lookup result is cached, so FindObjectOfType runs again only while no button has
			// been found.
			if (hint_Instance == null)
			{
				hint_Instance = FindObjectOfType(typeof(HintButton)) as HintButton;
				if (hint_Instance == null && Application.isEditor == true )
				{
					Debug.LogError("Could not locate a Chapter Data object. You have to have exactly one Chapter Data in the scene.");
				}
			}
			
			return hint_Instance;
		}
	}
	void Start()
	{
		HintManager=SceneController.instance;
		// A stored -1 means nothing has been saved yet, so the inspector value stands.
		if (GameSave.GetChapterInt("numberofhints",- 1)!=- 1)
		{
			NumberOfHints=GameSave.GetChapterInt("numberofhints",- 1);
		}
		UpdateBulletGraphics();
	}
	void UpdateBulletGraphics()
	{
		for (int i=0;i<Bullets.Length;i++)
		{
			Bullets[i].renderer.enabled=false;
		}
		for (int i=0;i<NumberOfHints;i++)
		{
			Bullets[i].renderer.enabled=true;
		}
		// Turns 60 degrees per hint past the first, so three hints give 120 and zero or one give
		// 0.
		iTween.RotateTo(gameObject,iTween.Hash("z",60* Mathf.Max(NumberOfHints-1,0)));
	}
    void Update()
    {
        // RemoveHint disables the button's collider, and it comes back three seconds after the
        // last use.
        if (Time.time >= hintStartTime + 3f)
        {
            GetComponent<BoxCollider>().enabled = true;
        }
    }
	public void AddHint()
	{
		// At most six hints, one per chamber, as HintBullet stops at 6.
		if (NumberOfHints<6)
		{
			SceneController.instance.sfxAudioSource.PlayOneShot(HintPickup);
			NumberOfHints+=1;
			GameSave.SetChapterInt("numberofhints",NumberOfHints);
			UpdateBulletGraphics();
		}
	}
	public void RemoveHint()
	{
		if (NumberOfHints>0)
		{
			hintStartTime = Time.time;
			GetComponent<BoxCollider>().enabled = false;
			SceneController.instance.sfxAudioSource.PlayOneShot(HintUsed);
			NumberOfHints-=1;
			GameSave.SetChapterInt("numberofhints",NumberOfHints);
			UpdateBulletGraphics();
		}
	}

	public void checkHintState()
	{
		if ((PlayerPrefs.GetInt("cheats_on") == 1) || (NumberOfHints > 0) || Application.isEditor) {
			GameObject currentLevel = GameObject.Find(SceneController.instance.currentLevel);

			HintManager.ShowHint();

			VersionManager.instance.SubmitFlurryEvent ("USED HINT");
		}
	}
}
