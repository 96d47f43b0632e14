/*
 * Downloads a help XML for the current language and platform and lists its entries. Selecting an
 * entry shows its text in a detail panel. GetHelpDataFromServer fills xml and calls Init, which
 * builds one item per child of the document's first node, named by its id. ListItem_OnClick uses
 * that name to find the matching entry. showDetail tracks the detail view, and Back uses it to
 * return to the list before leaving the stage. ReadLocalXml loads the same structure from a
 * Resources text asset.
 */
using System.Collections;
using System.Text;
using CommonTool.Xml;
using UnityEngine;

public class HelpScript : StageBase
{
    #region 变量定义
    public GameObject ListPanel;
    public GameObject DetailPanel;
    public UIGrid Grid;
    public UILabel UILabel_Text;
    private XmlDocument xml;
    private bool showDetail = false;

    /// <summary>
    /// This static path is built once, when the class is initialized, from the language directory
    /// name at that time.
    /// </summary>
    public static string path = string.Format("Config/{0}/HelpConfig", LanguageManager.LanguageDirName);
    #endregion

    #region Private Methods
    private void Start()
    {
        InitNewerInfo();
        StartCoroutine(GetHelpDataFromServer());
    }

    /// <summary>
    /// 读取本地配置文件
    /// </summary>
    private void ReadLocalXml()
    {
        TextAsset txt = Resources.Load(path, typeof(TextAsset)) as TextAsset;

        // If the asset is missing, xml is left as it was and no list is built.
        if (txt != null)
        {
            xml = new XmlDocument();
            xml.LoadXml(txt.text);
            Init();
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// 获取配置文件
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetHelpDataFromServer()
    {
        // The file name combines the language directory and DataManager.GamePlatForm under the
        // asset server's HelpConfig folder.
        string _address = AssetServerAddressManager.Instance.CurrentAssetIP + "HelpConfig/" + LanguageManager.LanguageDirName + "/HelpConfig_" + DataManager.GamePlatForm + ".xml";
        Debug.Log(_address);
        WWW _www = new WWW(_address);
        // The coroutine pauses here until the download finishes or fails.
        yield return _www;
        if (!string.IsNullOrEmpty(_www.error))
        {
            // On failure the mask is removed and an error prompt is shown; xml is not set.
            GameMask.DestoryMask();
            UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error));
        }
        else
        {
            // The bytes are decoded as UTF-8 before parsing.
            string _data = System.Text.Encoding.UTF8.GetString(_www.bytes);
            xml = new XmlDocument();
            xml.LoadXml(_data);
            Init();
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        GameMask.DestoryMask();
        // Only the document's first child is walked; each of its children is one help entry.
        foreach (XmlNode item in xml.FirstChild)
        {
            GameObject listItem = (GameObject)Instantiate(Resources.Load("Component/ListItem_Info"));

            listItem.transform.parent = Grid.transform;
            listItem.name = item.Attributes["id"].Value;
            listItem.transform.localScale = Vector3.one;
            listItem.transform.localPosition = Vector3.zero;

            UILabel uiLabel = listItem.GetComponentInChildren<UILabel>();
            uiLabel.text = item.Attributes["name"].Value;

            UIButtonMessage buttonMessage = listItem.GetComponentInChildren<UIButtonMessage>();
            // Click messages go to the grid's great-grandparent object, so the hierarchy depth
            // between the grid and the receiver must stay the same.
            buttonMessage.target = Grid.transform.parent.parent.parent.gameObject;
        }
        Grid.repositionNow = true;
    }

    /// <summary>
    /// 列表点击响应
    /// </summary>
    /// <param name="_sender"></param>
    public void ListItem_OnClick(GameObject _sender)
    {
        ListPanel.SetActive(false);
        DetailPanel.SetActive(true);
        string str = string.Empty;
        // The text of every entry whose id matches is concatenated. Each child node adds its text
        // plus a blank line, so two paragraphs give "A\n\nB\n\n".
        foreach (XmlNode item in xml.FirstChild)
        {
            if (item.Attributes["id"].Value == _sender.name)
            {
                foreach (XmlNode node in item)
                {
                    str += node.InnerText + "\n" + "\n";
                }
            }
        }
        UILabel_Text.text = str;
        showDetail = true;
        // The scroll position is reset so a newly opened entry starts at its beginning.
        DetailPanel.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void Button_Click()
    {
        Back();
    }

    /// <summary>
    /// Back
    /// </summary>
    public override void Back()
    {
        if (showDetail)
        {
            ListPanel.SetActive(true);
            DetailPanel.SetActive(false);
            showDetail = false;
        }
        else
        {
            UIManager.Back();
        }
    }
    #endregion
}
