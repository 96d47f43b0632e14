/*
 * Sort menu for the legion member list. Each button raises OnClickEvent with a sort key and a
 * direction as two strings, then the menu hides itself. Keys are 0 for level, 1 post, 2 prestige,
 * 3 registration time and 4 login time. The direction is "1" for descending buttons and "-1" for
 * ascending ones.
 */
using UnityEngine;


public class Window_LegionMemberSort : MonoBehaviour
{
	public UILabel LoginTimeDescending;

	public UILabel LoginTimeAscending;

	public UILabel LvDescending;

	public UILabel LvAscending;

	public UILabel PostDescending;

	public UILabel PostAscending;

	public UILabel PrestigeDescending;

	public UILabel PrestigeAscending;

	public UILabel RegTimeDescending;

	public UILabel RegTimeAscending;

	/// <summary>
	/// Listeners receive a string array; with no listener, the click still hides the menu.
	/// </summary>
	public event ListItemClick OnClickEvent;

	private void Start()
	{
		this.LoginTimeDescending.text = LanguageManager.GetLanguage("300,177");
		this.LoginTimeAscending.text = LanguageManager.GetLanguage("300,178");
		this.LvDescending.text = LanguageManager.GetLanguage("300,169");
		this.LvAscending.text = LanguageManager.GetLanguage("300,170");
		this.PostDescending.text = LanguageManager.GetLanguage("300,171");
		this.PostAscending.text = LanguageManager.GetLanguage("300,172");
		this.PrestigeDescending.text = LanguageManager.GetLanguage("300,173");
		this.PrestigeAscending.text = LanguageManager.GetLanguage("300,174");
		this.RegTimeDescending.text = LanguageManager.GetLanguage("300,175");
		this.RegTimeAscending.text = LanguageManager.GetLanguage("300,176");
	}

	/// <summary>
	/// For example, PrestigeAscendingButton sends "2" and "-1".
	/// </summary>
	private void OnClickFunction(GameObject obj)
	{
		string name = obj.name;
		switch (name)
		{
		case "LvDescendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"0",
					"1"
				});
			}
			break;
		case "LvAscendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"0",
					"-1"
				});
			}
			break;
		case "PostDescendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"1",
					"1"
				});
			}
			break;
		case "PostAscendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"1",
					"-1"
				});
			}
			break;
		case "PrestigeDescendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"2",
					"1"
				});
			}
			break;
		case "PrestigeAscendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"2",
					"-1"
				});
			}
			break;
		case "RegTimeDescendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"3",
					"1"
				});
			}
			break;
		case "RegTimeAscendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"3",
					"-1"
				});
			}
			break;
		case "LoginTimeDescendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"4",
					"1"
				});
			}
			break;
		case "LoginTimeAscendingButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					"4",
					"-1"
				});
			}
			break;
		// Return sends a one-element array holding an empty string instead of a key and direction,
		// so listeners can tell it apart by its length.
		case "ReturnButton":
			if (this.OnClickEvent != null)
			{
				this.OnClickEvent(new string[]
				{
					string.Empty
				});
			}
			break;
		}
		// Runs on every call, including names that match no case, so any click closes the menu.
		UIManager.HideWindow("Window_LegionMemberSort");
	}
}
