/// <summary>
/// Holds one advancement level of a card: the level number, an integer change type with its string
/// change value, three skill-level texts and a note. The constructor sets all seven values in
/// parameter order. Every property reads and writes its field directly, with no validation or
/// conversion, so ChangeValue stays a raw string. CardAdvancedCollection finds entries by comparing
/// Level, so entries meant to be looked up need distinct levels.
/// </summary>
public class CardAdvanced : CollectionItem
{
    private int level;
    private int changeType;
    private string changeValue;
    private string skillLevelName;
    private string skillLevelNote;
    private string skillLevelAddNote;
    private string note;

    public CardAdvanced(
        int _level,
        int _changeType,
        string _changeValue,
        string _skillLevelName,
        string _skillLevelNote,
        string _skillLevelAddNote,
        string _note)
    {
        level = _level;
        changeType = _changeType;
        changeValue = _changeValue;
        skillLevelName = _skillLevelName;
        skillLevelNote = _skillLevelNote;
        skillLevelAddNote = _skillLevelAddNote;
        note = _note;
    }

    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
        }
    }

    public int ChangeType
    {
        get
        {
            return changeType;
        }
        set
        {
            changeType = value;
        }
    }

    public string ChangeValue
    {
        get
        {
            return changeValue;
        }
        set
        {
            changeValue = value;
        }
    }

    public string SkillLevelName
    {
        get
        {
            return skillLevelName;
        }
        set
        {
            skillLevelName = value;
        }
    }

    public string SkillLevelNote
    {
        get
        {
            return skillLevelNote;
        }
        set
        {
            skillLevelNote = value;
        }
    }

    public string SkillLevelAddNote
    {
        get
        {
            return skillLevelAddNote;
        }
        set
        {
            skillLevelAddNote = value;
        }
    }

    public string Note
    {
        get
        {
            return note;
        }
        set
        {
            note = value;
        }
    }
}
