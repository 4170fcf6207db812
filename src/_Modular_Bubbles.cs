/*
 * Lays out a resizable speech bubble. Piece offsets are scaled by xScale and yScale, corner spurs
 * are switched on by flags, text is chosen by language, and Start places the text near child A1.
 * updateTheBox repeats the text and layout work every frame, and Update then types the text out
 * one character at a time.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Modular_Bubbles : MonoBehaviour {
	
	
	public Transform[] pieces;
	public GameObject[] spurs;
	public bool topLeftSpur;
	public bool topRightSpur;
	public bool bottomLeftSpur;
	public bool bottomRightSpur;
	
	public Vector3[] maxDist;
	
	public bool isLocked;
	
	public  SpriteText textObject;
	
	public string textInput;
	
	public LocalizedStrings locInput;
	
	public float xScale = 1.0f; // defines the horizontal width
	public float yScale = 1.0f; // defines the vertical width
	
	
	public float timeToUpdate;
	
	[HideInInspector]
	public int currentChar = 9001;
	public int totalTextLength;
	
	public float audioDuration = 1.0f;
	
	public float crazyScaleOverride = 1.0f;
	
	void Start () {
		
		// Locked bubbles keep maxDist as serialized. Otherwise each piece's current local position
		// is recorded as its full-size offset, which the layout multiplies by the scales.
		if( !isLocked ){
			maxDist = new Vector3[pieces.Length];
			
			for (int i = 0; i < pieces.Length; i++)
			{
				maxDist[i] = new Vector3(pieces[i].localPosition.x,pieces[i].localPosition.y,pieces[i].localPosition.z);
			}
		}
		
		if(Utils.IsFrench()){
			textObject.Text = locInput.French;
		}
		else if(Utils.IsGerman()){
			textObject.Text = locInput.German;
		}
		else if(Utils.IsItalian()){
			textObject.Text = locInput.Italian;
		}
		else if(Utils.IsSpanish()){
			textObject.Text = locInput.Spanish;
		}
		else if(Utils.IsJapanese()){
			textObject.Text = locInput.Japanese;
		}
		else{
			textObject.Text = textInput;	
		}
		
		// The wrap width is set before clamping: 300 times xScale plus 25, so 175 for xScale 0.5.
		textObject.maxWidth = 300f * xScale + 25;
		
		if( topLeftSpur ){
			spurs[0].renderer.enabled = true;
		} else {
			spurs[0].renderer.enabled = false;
		}
		
		if( topRightSpur ){
			spurs[1].renderer.enabled = true;
		} else {
			spurs[1].renderer.enabled = false;
		}
		
		if( bottomLeftSpur ){
			spurs[2].renderer.enabled = true;
		} else {
			spurs[2].renderer.enabled = false;
		}
		
		if( bottomRightSpur ){
			spurs[3].renderer.enabled = true;
		} else {
			spurs[3].renderer.enabled = false;
		}
		
		// Clamps x to 0.2–1.0 and y to 0.02–1.0, but values up to 0.01 outside those limits stay
		// as they are (1.005 stays 1.005).
		if( xScale > 1.01f ){
			xScale = 1.0f;
		}
		if( xScale < 0.19f ){
			xScale = 0.2f;
		}
		if( yScale > 1.01f ){
			yScale = 1.0f;
		}
		if( yScale < 0.01f ){
			yScale = 0.02f;
		}
		
		for (int i = 0; i < pieces.Length; i++)
		{
			pieces[i].localPosition = new Vector3(maxDist[i].x * xScale, maxDist[i].y * yScale, maxDist[i].z);
		}
		
		// Below yScale 0.09, pieces 6 to 11 are flattened to half depth, so pieces needs at least
		// 12 entries.
		if( yScale < 0.09f ){
			for (int i = 6; i < 12; i++)
			{
				pieces[i].localScale = new Vector3(1f,1f,0.5f);
			}
		} else {
			for (int i = 6; i < 12; i++)
			{
				pieces[i].localScale = new Vector3(1f,1f,1f);
			}
		}
		
		textObject.SetAlignment(SpriteText.Alignment_Type.Left);
		textObject.SetAnchor(SpriteText.Anchor_Pos.Upper_Left);
		
		
		// A1 is the last direct child named "A1", and the layout below needs it to exist.
		Transform A1 = null;
		
		for (int i = 0; i < transform.GetChildCount(); i++){
			if (transform.GetChild(i).name == "A1"){
				A1 = transform.GetChild(i);
			}
		}
		
		float textWidth = Mathf.Abs(textObject.transform.TransformPoint(textObject.BottomRight).x - textObject.transform.TransformPoint(textObject.TopLeft).x);
		float textHeight = Mathf.Abs(textObject.transform.TransformPoint(textObject.BottomRight).y - textObject.transform.TransformPoint(textObject.TopLeft).y);
		
		// adjX and adjY are twice A1's world offset from the bubble centre plus an 18-unit margin,
		// so an offset of 100 gives 236. The text moves from A1 by half the gap between that span,
		// times local scale, and the text size. crazyScaleOverride divides the x shift and
		// multiplies the y shift.
		float adjX = ( Mathf.Abs(A1.position.x - this.transform.position.x) + 18 ) *2f;
		float adjY = ( Mathf.Abs(A1.position.y - this.transform.position.y) + 18 ) *2f;
		
		Vector3 pos = A1.position;
		pos.x += (-18 + Mathf.Abs(this.transform.localScale.x * adjX - textWidth) * 0.5f)/crazyScaleOverride;
		pos.y += (20 - Mathf.Abs(this.transform.localScale.y * adjY - textHeight) * 0.5f)*crazyScaleOverride;
		pos.z -= 10;
		textObject.transform.position = pos;
		
		timeToUpdate = 0;
	}
	
	
	void Update () {
		updateTheBox();
		
		// currentChar starts at 9001, so no typing happens until it is lowered elsewhere. Each
		// character then takes 0.7 × audioDuration / totalTextLength seconds, for example 0.07 s
		// for 10 characters at audioDuration 1. The while loop catches up in slow frames.
		if( currentChar <= totalTextLength ){
			timeToUpdate -= Time.deltaTime;
			while(timeToUpdate < 0.0f){
				timeToUpdate += (((audioDuration * 0.7f) / (totalTextLength * 1.0f)));
				currentChar ++;
				textObject.Text = textObject.Text.Substring(0, Mathf.Min(currentChar, textObject.Text.Length));
			}
		}
	}
	
	/// <summary>
	/// Resets Text to the full localized string, records its length, then cuts it back to
	/// currentChar, so the typed prefix is rebuilt every frame.
	/// </summary>
	void updateTheBox(){
		
		
		
		if(Utils.IsFrench()){
			textObject.Text = locInput.French;
		}
		else if(Utils.IsGerman()){
			textObject.Text = locInput.German;
		}
		else if(Utils.IsItalian()){
			textObject.Text = locInput.Italian;
		}
		else if(Utils.IsSpanish()){
			textObject.Text = locInput.Spanish;
		}
		else if(Utils.IsJapanese()){
			textObject.Text = locInput.Japanese;
		}
		else{
			textObject.Text = textInput;	
		}
		
		totalTextLength =textObject.Text.Length;
		textObject.Text = textObject.Text.Substring(0, Mathf.Min(currentChar, textObject.Text.Length));
		textObject.maxWidth = 300f * xScale + 25;
		
		if( topLeftSpur ){
			spurs[0].renderer.enabled = true;
		} else {
			spurs[0].renderer.enabled = false;
		}
		
		if( topRightSpur ){
			spurs[1].renderer.enabled = true;
		} else {
			spurs[1].renderer.enabled = false;
		}
		
		if( bottomLeftSpur ){
			spurs[2].renderer.enabled = true;
		} else {
			spurs[2].renderer.enabled = false;
		}
		
		if( bottomRightSpur ){
			spurs[3].renderer.enabled = true;
		} else {
			spurs[3].renderer.enabled = false;
		}
		
		if( xScale > 1.01f ){
			xScale = 1.0f;
		}
		if( xScale < 0.19f ){
			xScale = 0.2f;
		}
		if( yScale > 1.01f ){
			yScale = 1.0f;
		}
		if( yScale < 0.01f ){
			yScale = 0.02f;
		}
		
		for (int i = 0; i < pieces.Length; i++){
			pieces[i].localPosition = new Vector3(maxDist[i].x * xScale, maxDist[i].y * yScale, maxDist[i].z);
		}
		
		if( yScale < 0.09f ){
			for (int i = 6; i < 12; i++){
				pieces[i].localScale = new Vector3(1f,1f,0.5f);
			}
		} else {
			for (int i = 6; i < 12; i++){
				pieces[i].localScale = new Vector3(1f,1f,1f);
			}
		}
		
	}
}
[System.Serializable]
public class LocalizedStrings{
	public string German;
	public string Italian;
	public string French;
	public string Spanish;
	public string Japanese;
}
