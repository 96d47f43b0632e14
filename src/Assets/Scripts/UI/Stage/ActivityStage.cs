/*
 * Builds the activity page: it sets the button labels and the platform-specific layout, then asks
 * the server for the activity list. Each entry in the reply becomes a UITexture under the grid,
 * and the LoadPhoto coroutine fetches its image as an asset bundle. All coroutines share the y
 * field, so the images stack downward in the order their downloads finish. Each finished download
 * resets the drag panel and removes the loading mask, while an empty or missing list only removes
 * the mask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonTool.Xml;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ActivityStage : StageBase
{
    public GameObject GameObject_InviteButton;
    public GameObject GameObject_Recharge;

    //为节省空间，按钮文字通过代码加载,且忽略空格
    public UILabel Label_Sign;
    public UILabel Label_ActivityComment;
    public UILabel Label_ConversionCode;
    public UILabel Label_Recharge;


    void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();
        // On the fenrolintv platform the invite button is hidden and the recharge button is moved
        // to a fixed position.
        GameObject_InviteButton.SetActive(!DataManager.GamePlatForm.Equals("fenrolintv"));
        if (DataManager.GamePlatForm.Equals("fenrolintv"))
        {
            GameObject_Recharge.transform.localPosition = new Vector3(58.24509f, 271.4698f, 2.749901f);
        }

        Label_ActivityComment.text = LanguageManager.GetLanguage("200,015").Replace(" ", string.Empty);
        Label_ConversionCode.text = LanguageManager.GetLanguage("200,016").Replace(" ", string.Empty);
        Label_Recharge.text = LanguageManager.GetLanguage("200,017").Replace(" ", string.Empty);
        Label_Sign.text = LanguageManager.GetLanguage("200,018").Replace(" ", string.Empty);


        int _resType = 0;//这个参数没用，所以就设置为默认值0

        // Adds a texture named Pic0_ under the grid before any reply arrives; no image is assigned
        // to it here.
        UITexture pic0 = NGUITools.AddChild<UITexture>(_grid.gameObject);
        pic0.shader = Shader.Find("Unlit/Transparent Colored");

        pic0.name = "Pic0_";

        pic0.pivot = UIWidget.Pivot.Top;

        WCFManager.SendToServer(this, "EventActivity_Res", new object[]{
            "_loginKey",GameSystem.Self.LoginKey,
            "_resType",_resType});
    }

    public GameObject _grid;
    public UIDraggablePanel _dragPanel;

    private void resetPanel()
    {
        _dragPanel.ResetPosition();
    }

    /// <summary>
    /// Running top edge for the next placed image; it starts at 0 and grows more negative as each
    /// loaded image is stacked below the last.
    /// </summary>
    private float y = 0f;

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "EventActivity_Res":
                XmlNode _nodes = _result.GetTable(0);
                // A null table or one with no children ends here after removing the mask, so no
                // images are added.
                if (_nodes == null || (_nodes != null && _nodes.ChildNodes.Count == 0))
                {
                    //如果活动是0的话，则不打开页面
                    GameMask.DestoryMask();
                    return;
                }
                int index = 0;
                foreach (XmlNode item in _nodes)
                {
                    // The index is incremented before use, so names start at 1: the third entry
                    // with address .../img/b.jpg is named Pic0_3b.jpg.
                    index++;
                    string url = item.Attributes["a"].Value;
                    UITexture _pic = NGUITools.AddChild<UITexture>(_grid.gameObject);
                    _pic.shader = Shader.Find("Unlit/Transparent Colored");
                    _pic.name = "Pic0_" + index + getPicName(url);
                    _pic.pivot = UIWidget.Pivot.Top;
                    // The .jpg in the address is swapped for .assetbundle before downloading, so
                    // the image is fetched as a bundle whose main asset is the texture.
                    url = url.Replace(".jpg", ".assetbundle");
                    StartCoroutine(LoadPhoto(_pic, url, 0f));
                }
                break;
        }
    }

    /// <summary>
    /// 得到图片的名字没有前面的路径
    /// </summary>
    /// <param name="_picAdress"></param>
    /// <returns></returns>
    private string getPicName(string _picAdress)
    {
        // Returns the text after the last slash, so "img/b.jpg" gives "b.jpg". An address with no
        // slash, or whose only slash is at index 0, gives an empty string.
        string _result = string.Empty;
        int _lastIndex = _picAdress.LastIndexOf("/");
        if (_lastIndex > 0)
        {
            _result = _picAdress.Substring(_lastIndex + 1, _picAdress.Length - _lastIndex - 1);
        }
        return _result;
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    /// <param name="_sprite">图片对象</param>
    /// <param name="_picAdress">图片地址</param>
    /// <param name="_fixPix">固定px值</param>
    public IEnumerator LoadPhoto(UITexture _texture, string _picAdress, float _fixPix)
    {
        Texture2D _images = new Texture2D(351, 537);
        string _assetBundleName = _picAdress.Substring(_picAdress.LastIndexOf("/") + 1);
        _assetBundleName = _assetBundleName.Substring(0, _assetBundleName.IndexOf("."));
        // Bundles are cached per address at version 1, so a cached copy is reused as long as this
        // number stays the same.
        int _version = 1;

        WWW _wGet = null;
        try
        {
            _wGet = WWW.LoadFromCacheOrDownload(_picAdress, _version);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
        // Waits for the download; a download error is logged and the image is left empty, and the
        // mask is still removed at the end.
        yield return _wGet;
        if (_wGet.error != null)
        {
            Debug.Log(_wGet.error);
        }
        else
        {
            try
            {
                AssetBundle bundle = _wGet.assetBundle;

                Texture2D _texture2D = bundle.mainAsset as Texture2D;
                if (_texture != null)
                {
                    _texture.mainTexture = _texture2D;
                    _texture.MakePixelPerfect();
                    // Sets the width to 810 and scales the height by the same factor, keeping the
                    // aspect ratio: a pixel-perfect 405 by 600 image becomes 810 by 1200.
                    _texture.transform.localScale = new Vector3(810f, _texture.transform.localScale.y * 810f / _texture.transform.localScale.x, _texture.transform.localScale.z);
                    // Puts the top of this image at the running y (minus _fixPix), then moves y
                    // down by the image's height so the next finished image goes below it.
                    _texture.transform.localPosition = new Vector3(0, y - _fixPix, 0);
                    y -= _texture.transform.localScale.y;

                    resetPanel();
                }

                // Unload(false) frees the bundle but keeps the loaded texture that the UITexture
                // now shows.
                bundle.Unload(false);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }

        }
        GameMask.DestoryMask();
    }


    /// <summary>
    /// Dispatches on the clicked object's name; names not listed here do nothing.
    /// </summary>
    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "InviteButton":
                UIManager.Change("InviteStage", gameObject, false);
                break;
            case "RechargeButton":
                UIManager.EnterRechargeUIByPlatform(gameObject);
                break;
            case "SignButton":
                UIManager.Change("SignStage", gameObject, false);
                break;
            case "ReturnButton":
                UIManager.Back();
                break;

        }
    }

    public override void Back()
    {
        UIManager.Back();
    }
}
