/*
 * Static helpers for UI text and timing: width-limited truncation, numeral and localized button
 * labels, countdown formatting, dictionary reindexing, a binary text encoding, list item naming,
 * badge display and mapping WWW errors to user messages. Each method stands alone and keeps no
 * shared state. Localized text comes from LanguageManager keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonUntils
{
    public static string ConvertXmlString(string _str)
    {
        // Removes only the angle bracket characters; entities and all other characters are kept.
        return _str.Replace("<", string.Empty).Replace(">", string.Empty);
    }
    /// <summary>
    /// Drops all spaces, then counts characters above code 255 as width 2 and all others as 1. A
    /// character is appended whenever the running width is still below the limit, so the result can
    /// overshoot by one. With limit 3, "ab中d" gives widths 1, 2 and 4 and returns "ab中".
    /// </summary>
    public static string GetNewStringByLengthLimited(string _txtOld, int _lengthLimit)
    {
        _txtOld = _txtOld.Replace(" ", string.Empty);
        int allLength = 0;
        string _txtNew = string.Empty;
        for (int i = 0; i < _txtOld.Length; ++i)
        {
            if (allLength < _lengthLimit)
            {
                if (_txtOld[i] > 255)
                    allLength += 2;
                else
                    allLength += 1;

                _txtNew += _txtOld[i];
            }
        }
        return _txtNew;
    }
    /// <summary>
    /// Maps 1 through 10 to Chinese numerals; any other value, such as 0 or 11, comes back as its
    /// decimal string.
    /// </summary>
    public static string GetChineseNumber(int _number)
    {
        string _result = _number.ToString();
        switch (_number)
        {
            case 1:
                _result = "一";
                break;
            case 2:
                _result = "二";
                break;
            case 3:
                _result = "三";
                break;
            case 4:
                _result = "四";
                break;
            case 5:
                _result = "五";
                break;
            case 6:
                _result = "六";
                break;
            case 7:
                _result = "七";
                break;
            case 8:
                _result = "八";
                break;
            case 9:
                _result = "九";
                break;
            case 10:
                _result = "十";
                break;
        }
        return _result;
    }
    /// <summary>
    /// Codes "1" to "5" each pick their own entry; anything else, including null, gets the default
    /// entry.
    /// </summary>
    public static string GetStarButtonTxt(string _code)
    {
        switch (_code)
        {
            case "1":
                return LanguageManager.GetLanguage("100,055");
            case "2":
                return LanguageManager.GetLanguage("100,056");
            case "3":
                return LanguageManager.GetLanguage("100,057");
            case "4":
                return LanguageManager.GetLanguage("100,058");
            case "5":
                return LanguageManager.GetLanguage("100,059");
            default:
                return LanguageManager.GetLanguage("200,040");
        }
    }

    /// <summary>
    /// Null or empty gets its own entry, four fixed numeric codes get theirs and other numbers get
    /// the default; non-numeric text makes Convert.ToInt32 throw.
    /// </summary>
    public static string GetCountryButtonTxt(string _code)
    {
        if (string.IsNullOrEmpty(_code))
        {
            return LanguageManager.GetLanguage("100,038");
        }
        int _code_int = System.Convert.ToInt32(_code);
        switch (_code_int)
        {
            case 70000003:
                return LanguageManager.GetLanguage("100,045");
            case 70000001:
                return LanguageManager.GetLanguage("100,044");
            case 70000002:
                return LanguageManager.GetLanguage("100,046");
            case 70000004:
                return LanguageManager.GetLanguage("100,043");
            default:
                return LanguageManager.GetLanguage("200,041");
        }
    }

    /// <summary>
    /// Works like GetCountryButtonTxt, with its own empty entry, four property codes and a default.
    /// </summary>
    public static string GetPropertyButtonTxt(string _code)
    {
        if (string.IsNullOrEmpty(_code))
        {
            return LanguageManager.GetLanguage("100,039");
        }
        int _code_int = System.Convert.ToInt32(_code);
        switch (_code_int)
        {
            case 70010004:
                return LanguageManager.GetLanguage("100,060");
            case 70010003:
                return LanguageManager.GetLanguage("100,061");
            case 70010001:
                return LanguageManager.GetLanguage("100,062");
            case 70010002:
                return LanguageManager.GetLanguage("100,063");
            default:
                return LanguageManager.GetLanguage("200,042");
        }
    }



	/// <summary>
	/// Whole days become a prefix of count, localized unit and comma, and the clock shows only the
	/// remainder. For example, 90061 gives 1 day and a remainder of 3661, so the output is the
	/// prefix plus "01:01:01". Zero or negative input gives "00:00:00".
	/// </summary>
	public static string GetRemainTimeToStringdhms (long remainSeconds)
	{
		if (remainSeconds <= 0) {
			return string.Format ("00:00:00");
		}
		string ds = string.Empty;
		if (remainSeconds >= 24*60*60) {
			ds = (remainSeconds/3600/24).ToString ()+LanguageManager.GetLanguage("200,020") + ",";
		}
		
		long tmp = remainSeconds % (3600 * 24);
		string h = (tmp / 3600) < 10 ? "0" + (tmp / 3600).ToString () : (tmp / 3600).ToString ();
		string m = (tmp % 3600 / 60) < 10 ? "0" + (tmp % 3600 / 60).ToString () : (tmp % 3600 / 60).ToString ();
		string s = (tmp%3600 % 60) < 10 ? "0" + (tmp % 3600 % 60).ToString () : (tmp % 3600 % 60).ToString ();
		
		return string.Format ("{0}{1}:{2}:{3}", ds, h, m, s);
	}



    /// <summary>
    /// Hours are not wrapped into days, so 90061 seconds gives "25:01:01" and hours may grow past
    /// two digits.
    /// </summary>
    public static string GetRemainTimeString(long remainSeconds)
    {

        if (remainSeconds <= 0)
        {
            return string.Format("00:00:00");
        }

        string h = (remainSeconds / 3600) < 10 ? "0" + (remainSeconds / 3600).ToString() : (remainSeconds / 3600).ToString();
        string m = (remainSeconds % 3600 / 60) < 10 ? "0" + (remainSeconds % 3600 / 60).ToString() : (remainSeconds % 3600 / 60).ToString();
        string s = (remainSeconds % 3600 % 60) < 10 ? "0" + (remainSeconds % 3600 % 60).ToString() : (remainSeconds % 3600 % 60).ToString();

        return string.Format("{0}:{1}:{2}", h, m, s);
    }
	
	
	
	/// <summary>
	/// All time goes into minutes, so 3725 seconds gives "62:05"; the seconds expression reduces to
	/// the remainder modulo 60.
	/// </summary>
	public static string GetRemainTimeStringToms(long remainSeconds)
    {
        string m = (remainSeconds / 60) < 10 ? "0" + (remainSeconds / 60).ToString() : (remainSeconds / 60).ToString();
        string s = (remainSeconds % 3600 % 60) < 10 ? "0" + (remainSeconds % 3600 % 60).ToString() : (remainSeconds % 3600 % 60).ToString();

        return string.Format("{0}:{1}", m, s);
    }
	
	
	
    /// <summary>
    /// Sorts the pairs by key with a swap sort that moves Index and Id together, then refills the
    /// dictionary in that order. It then renumbers the entries from 0, dropping any Id already
    /// seen. For {5:"a", 2:"b", 9:"a"} the order is 2, 5, 9 and the result is {0:"b", 1:"a"}. The
    /// caller's variable ends up pointing at the new dictionary, and the original object is left
    /// empty.
    /// </summary>
    public static void GetSortedDic(ref Dictionary<int, string> _oldDic)
    {
        List<WCardUI> _list = new List<WCardUI>();
        foreach (KeyValuePair<int, string> pair in _oldDic)
        {
            WCardUI _temp = new WCardUI(pair.Key, pair.Value);
            _list.Add(_temp);
        }
        _oldDic.Clear();
        int _tempI = 0;
        string _tempS = string.Empty;
        for (int i = 0; i < _list.Count; i++)
        {
            for (int j = i + 1; j < _list.Count; j++)
            {
                if (_list[j].Index < _list[i].Index)
                {
                    _tempI = _list[j].Index;
                    _list[j].Index = _list[i].Index;
                    _list[i].Index = _tempI;
                    _tempS = _list[j].Id;
                    _list[j].Id = _list[i].Id;
                    _list[i].Id = _tempS;
                }
            }
        }
        for (int i = 0; i < _list.Count; i++)
        {
            _oldDic.Add(_list[i].Index, _list[i].Id);
        }

        Dictionary<int, string> _newDic = new Dictionary<int, string>();
        _tempI = 0;
        if (_newDic.Count < _oldDic.Count)
        {
            foreach (KeyValuePair<int, string> pair in _oldDic)
            {
                if (!_newDic.ContainsKey(_tempI) && !_newDic.ContainsValue(pair.Value))
                {
                    _newDic.Add(_tempI, pair.Value);
                    _tempI++;
                }
            }
        }
        _oldDic.Clear();
        _oldDic = _newDic;
    }
    /// <summary>
    /// Looks up a texture under Resources by code; Resources.Load yields null when nothing matches.
    /// </summary>
    public static Texture GetRechargePlatformTexture(string _code)
    {
        Texture _result = (Texture)Resources.Load("Texture/RechargePlatform/" + _code, typeof(Texture));
        return _result;
    }

    /// <summary>
    /// Writes each UTF-8 byte in base 2 without leading zeros and joins them with dashes, so "AB"
    /// gives "1000001-1000010".
    /// </summary>
    public static string ConvertNormalStringToBinaryString(string _normalString)
    {
        byte[] _temp = System.Text.Encoding.UTF8.GetBytes(_normalString);
        string _resultString = string.Empty;
        for (int i = 0; i < _temp.Length; ++i)
        {
            string _binary = System.Convert.ToString(_temp[i], 2);
            _resultString += _binary + (i < _temp.Length - 1 ? "-" : string.Empty);
        }
        return _resultString;
    }

    /// <summary>
    /// Reverses ConvertNormalStringToBinaryString. Empty parts are dropped and input with no parts
    /// returns empty. A part that is not binary, or that exceeds eight bits, makes Convert.ToByte
    /// throw.
    /// </summary>
    public static string ConvertBinaryStringToNormalString(string _binaryString)
    {
        string[] _temp = _binaryString.Split(new char[] { '-' },StringSplitOptions.RemoveEmptyEntries);
        if (_temp.Length < 1)
        {
            return string.Empty;
        }
        byte[] _tempByte = new byte[_temp.Length];
        for (int i = 0; i < _temp.Length; ++i)
        {
            _tempByte[i] =System.Convert.ToByte(_temp[i], 2);
        }
       return System.Text.Encoding.UTF8.GetString(_tempByte);
    }

    /// <summary>
    /// Left-pads the index with zeros to the digit count of _count, so "Item", 7, 120 gives
    /// "Item007" and names sort by index as text.
    /// </summary>
    public static string GetListItemNameByListCount(string _old,int _index, int _count)
    {
        int _length = _count.ToString().Length;
        return _old + _index.ToString().PadLeft(_length, '0');
    }

    /// <summary>
    /// Shows the badge with the number only for positive counts; zero or negative hides it.
    /// </summary>
    public static void SetBtnTips(int _num, GameObject _tips, UILabel _labelNum)
    {
        if (_num > 0)
        {
            _tips.SetActive(true);
            _labelNum.text = _num.ToString();
        }
        else
        {
            _tips.SetActive(false);
        }
    }

    /// <summary>
    /// Picks Korean or Chinese wording first. Only host-unreachable errors get the cannot-connect
    /// message; every other error, including null or empty, gets the generic connection message.
    /// Only the server phrase is matched regardless of case.
    /// </summary>
    public static string GetWWWErrorDes(string _error)
    {
		string _des;
		if (LanguageManager.IsKorea)
		{
			_des = "연결이 불안정합니다！";
		}else{
        	_des = "网络连接异常！";
		}
        if (string.IsNullOrEmpty(_error))
        {
            return _des;
        }
        if (_error.IndexOf("java.net.ConnectException") != -1 || _error.IndexOf("java.net.SocketException") != -1)
        {
            return _des;
        }
        if (_error.IndexOf("couldn't connect to host") != -1 || _error.ToLower().IndexOf("could not connect to the server") != -1 || _error.IndexOf("java.net.UnknownHostException") != -1)
        {
			if (LanguageManager.IsKorea)
			{
				return "서버에 연결할 수 없습니다！";
			}
            return "无法连接到服务器！";
        }
        return _des;
    }
    
    /// <summary>
    /// Splits one language entry on '$' and returns a random piece; any exception is logged and
    /// yields an empty string.
    /// </summary>
    public static string RandomGetSmallTips()
    {
        try
        {
            string _language = LanguageManager.GetLanguage("000,009");
            string[] _tempArray = _language.Split(new char[] { '$' });
            System.Random _random = new System.Random();
            int _index = _random.Next(_tempArray.Length);
            return _tempArray[_index];
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        return string.Empty;
    }
}

/// <summary>
/// Index and Id pair that GetSortedDic swaps together while sorting.
/// </summary>
public class WCardUI
{
    public int Index;
    public string Id;
    public WCardUI(int _index, string _id)
    {
        this.Index = _index;
        this.Id = _id;
    }
}
