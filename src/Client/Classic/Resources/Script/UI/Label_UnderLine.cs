/*
 * A clickable label with an underline drawn as a second label of underscores, sized by a weighted
 * character count. Clicking reports the player's ID and nickname.
 */
using UnityEngine;

public class Label_UnderLine:Widget_ItemBase
{
	private int LineCount;
	private int SpaceCount;
	
	public ListItemClick OnClick;
	public string PlayerID;
	public string PlayerNickName;
	public string Color;
	
	public UILabel Label_Word;
	public UILabel Label_Line;
	
	public Label_UnderLine ()
	{
		Color = "[FFFFFF]";
	}

	/// <summary>
	/// Characters from U+4E00 to U+9FA5 count 1.75 and all others count 1; the total is floored and
	/// one is added. For example, "ab" plus one such character gives 3.75, so four underscores.
	/// </summary>
	public void SetSpaceCount (string lineName, int spaceCount = 0)
	{
		Label_Word.text = lineName;
		float lineCount = 0;
		for(int i = 0; i < lineName.Length; i++) {
			if(IsChineseLetter(lineName,i)) {
				lineCount += 1.75f;
			}
			else {
				lineCount += 1f;
			}
		}
		
		LineCount = Mathf.FloorToInt (lineCount) + 1;
		SpaceCount = spaceCount;
	}
	/// <summary>
	/// SetSpaceCount must run first, because the setter reads LineCount and SpaceCount. The line is
	/// the colour tag, eight spaces, SpaceCount more spaces, then the underscores.
	/// </summary>
	public string LabelValue {
		set {
			Label_Word.text = Color + value;
			Label_Line.text = Color + "        ";
			for (int i = 0; i < SpaceCount; i++) {
				Label_Line.text += " ";
			}
			for (int i = 0; i < LineCount; i++) {
				Label_Line.text += "_";
			}
		}
		
		get {
			return Label_Word.text;
		}
	}
	
	protected bool IsChineseLetter (string input, int index)
	{
		int code = 0;
		int chfrom = System.Convert.ToInt32 ("4e00", 16); //获取这个汉字的编号区间开始点
		int chend = System.Convert.ToInt32 ("9fa5", 16); //获取这个汉字的编号区间结束点
		
		if (input != "") {
			code = (int)char.ConvertToUtf32 (input, index); //获取这个汉字的Unicode编码
			
			if (code >= chfrom && code <= chend) {
				return true; //当编码在指定区域时,返回正确
			} else {
				return false; //当编码不在指定区域时,返回错误
			}
		} else {
			return false; //一个字都没有,返回错误
		}
	}
	
	private void OnClickFunction(GameObject obj)
	{
		if (OnClick != null) {
			OnClick.Invoke (new string[] { PlayerID, PlayerNickName});
		}
	}
	
	private void Start ()
	{
		Label_Line.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Adds the rounded width of every character the dynamic font reports at the label's font size
	/// and style, and returns the sum through TextWidth.
	/// </summary>
	void GetTextWidth (float nowScaleX, UILabel label, ref int TextWidth)
	{
		int totalWidth = 0;
		
		string thestr = label.text;
		
		int len = thestr.Length;
		
		float multi = nowScaleX / label.font.bmFont.charSize;
		
		
		for (int i = 0; i < len; i++) {
			char tempchar = thestr [i];
			CharacterInfo info;
			
			if (label.font.dynamicFont.GetCharacterInfo (tempchar, out info, label.font.dynamicFontSize, label.font.dynamicFontStyle)) {
				totalWidth += Mathf.RoundToInt (info.width);
			}
		}
		TextWidth = totalWidth;
	}
}
