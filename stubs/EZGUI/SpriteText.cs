// A stand-in for EZ GUI: SpriteText holds its text, colour and layout; its corners are a plain size estimate.
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Alignment_Type { Left, Center, Right }
	public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right }

	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public float lineSpacing = 1.1f;
	// 0 = no wrapping; otherwise lines are word-wrapped to this width (local units).
	public float maxWidth;
	public Alignment_Type alignment = Alignment_Type.Left;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;

	public string Text { get { return text; } set { text = value; } }

	public void SetColor(Color c) { color = c; }
	public void SetAlignment(Alignment_Type a) { alignment = a; }
	public void SetAnchor(Anchor_Pos a) { anchor = a; }

	// Local-space corners of the text block: each character is characterSize/2 wide, each line characterSize*lineSpacing high.
	public Vector3 TopLeft { get { float w, h; Measure(out w, out h); return Corner(w, h); } }
	public Vector3 BottomRight { get { float w, h; Measure(out w, out h); return Corner(w, h) + new Vector3(w, -h, 0f); } }

	Vector3 Corner(float w, float h)
	{
		int a = (int)anchor;
		return new Vector3(-w * (a % 3) / 2f, h * (a / 3) / 2f, 0f);
	}

	void Measure(out float width, out float height)
	{
		float cw = characterSize * 0.5f;
		var lines = new List<int>();
		foreach (string para in (text ?? "").Split('\n'))
		{
			int len = 0;
			foreach (string word in para.Split(' '))
			{
				int add = len == 0 ? word.Length : len + 1 + word.Length;
				if (maxWidth > 0f && len > 0 && add * cw > maxWidth) { lines.Add(len); len = word.Length; }
				else len = add;
			}
			lines.Add(len);
		}
		int max = 0;
		foreach (int l in lines) max = Mathf.Max(max, l);
		width = max * cw;
		height = lines.Count * characterSize * lineSpacing;
	}
}
