/*
 * Sets this object's SpriteText once, in Start, from the device language. Each language uses its
 * inline field when that field is non-empty. Otherwise it loads a TextAsset named after BaseFile
 * from that language's JournalPages folder in Resources. English and any unmatched language use en
 * or BaseFile's own text, and if nothing is found the text stays as it was.
 */
using UnityEngine;

public class SpriteTextlLocalized : MonoBehaviour {
	public string en;
	public string fr;
	public string de; // German
	public string it; // Italian
	public string sp; // Spanish
	public string jp;
	public TextAsset BaseFile;
	
	public bool Persist;
	
	TextAsset locFile;

	/// <summary>
	/// The languages are tested in a fixed order, German first, so the first Utils check that
	/// matches decides.
	/// </summary>
	void Start()
	{
		if(Utils.IsGerman())
		{
			if(de.Length != 0)
			{
				gameObject.GetComponent<SpriteText>().Text = de;
			}
			else
			{
				if(BaseFile!=null){
					// With BaseFile named "page1", this loads JournalPages/german/page1; a missing
					// asset gives null and leaves the text unchanged.
					locFile = Resources.Load("JournalPages/german/"+BaseFile.name) as TextAsset;
				}
				
				if(locFile!=null){
					gameObject.GetComponent<SpriteText>().Text = locFile.text;
				}
			}
		}
		else if(Utils.IsFrench())
		{
			if(fr.Length != 0)
			{
				Debug.Log("We have text in place already");
				gameObject.GetComponent<SpriteText>().Text = fr;
			}
			else
			{
				if(BaseFile!=null){
					locFile = Resources.Load("JournalPages/french/"+BaseFile.name) as TextAsset;
				}

				Debug.Log(locFile);
				if(locFile!=null){
					gameObject.GetComponent<SpriteText>().Text = locFile.text;
				}
			}
		}
		else if(Utils.IsItalian())
		{
			if(it.Length != 0)
			{
				gameObject.GetComponent<SpriteText>().Text = it;
			}
			else
			{
				if(BaseFile!=null){
					locFile = Resources.Load("JournalPages/italian/"+BaseFile.name) as TextAsset;
				}
				
				if(locFile!=null){
					gameObject.GetComponent<SpriteText>().Text = locFile.text;
				}
			}
		}
		else if(Utils.IsJapanese())
		{
			if(jp.Length != 0)
			{
				gameObject.GetComponent<SpriteText>().Text = jp; 
			}
			else
			{
				if(BaseFile!=null){
					locFile = Resources.Load("JournalPages/japanese/"+BaseFile.name) as TextAsset;
				}

				if(locFile!=null){
					gameObject.GetComponent<SpriteText>().Text = locFile.text;
				}
			}
		}
		else if(Utils.IsSpanish())
		{
			if(sp.Length != 0)
			{
				gameObject.GetComponent<SpriteText>().Text = sp; 
			}
			else
			{
				if(BaseFile!=null){
					locFile = Resources.Load("JournalPages/spanish/"+BaseFile.name) as TextAsset;
				}

				if(locFile!=null){
					gameObject.GetComponent<SpriteText>().Text = locFile.text;
				}
			}
		}
		else
		{
			if(en.Length != 0)
			{
				gameObject.GetComponent<SpriteText>().Text = en; 
			}
			else if(BaseFile!=null){
				gameObject.GetComponent<SpriteText>().Text = BaseFile.text;
			}
		}
		
		if(Persist)
		{
			// Persist keeps the whole GameObject across scene loads; the text is not set again,
			// because Start runs once.
			DontDestroyOnLoad(transform.gameObject); 
		}
		
	}	
}
