/*
 * Sends SOAP calls to a WCF endpoint through Unity's WWW and routes the replies back to the
 * caller. Send raises a mask and starts the sendData coroutine on the source, which must be a
 * MonoBehaviour. sendData builds the request with GetWWW and waits for it. It then either shows an
 * error prompt that leads back to login or hands the caller a WCFValue built from the UTF-8 body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using CommonTool.Xml;

public class WCFClient
{
    public static WCFClient Instance = new WCFClient();
	private bool isDataBackFromServer = false;

    public void Send(IWCFInterface _source ,bool _receive, string _address, string _contract, string _method, List<DictionaryEntry> _params)
    {
        GameMask.SetMaskWhenSendCommand(_method);
        (_source as MonoBehaviour).StartCoroutine(
            sendData(_source, _receive,_address, _contract, _method,_params));
    }

    /// <summary>
    /// Wraps each parameter as a child element of the method element inside a SOAP Envelope and
    /// Body. Keys and values are turned into text with ToString, so neither may be null. Passing a
    /// body makes WWW send a POST.
    /// </summary>
    public WWW GetWWW(string _address, string _contract, string _method, List<DictionaryEntry> _params)
    {
        XmlDocument doc = new XmlDocument();
        XmlNode _rootNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "s:Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
        doc.AppendChild(_rootNode);
        XmlNode _bodyNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "s:Body", string.Empty);
        _rootNode.AppendChild(_bodyNode);

        XmlElement _method_el = doc.CreateElement(_method);
        XmlAttribute _attr = doc.CreateAttribute("xmlns");
        _attr.Value = "http://tempuri.org/";
        _method_el.Attributes.Append(_attr);

        foreach (DictionaryEntry pair in _params)
        {
            XmlElement _param_el = doc.CreateElement(pair.Key.ToString());
            _param_el.InnerText = pair.Value.ToString();
            _method_el.AppendChild(_param_el);
        }
        _bodyNode.AppendChild(_method_el);
        string _sendContent = doc.InnerXml;
        Hashtable _headers = new Hashtable();

        // The action header is the quoted tempuri namespace followed by the contract and method,
        // joined by slashes.
        _headers.Add("SOAPAction", "\"http://tempuri.org/" + _contract + "/" + _method + "\"");
        _headers.Add("Content-Type", "text/xml; charset=utf-8");
        _headers.Add("Accept-Encoding", "gzip, deflate");

        WWW _www = new WWW(_address, System.Text.UTF8Encoding.UTF8.GetBytes(_sendContent), _headers);
        return _www;
    }

    IEnumerator sendData(IWCFInterface _source,bool _receive, string _address, string _contract, string _method, List<DictionaryEntry> _params)
    {

		isDataBackFromServer=false;
		Debug.Log ("Send Command: "+_method+"============================================"+isDataBackFromServer);
        WWW _www = Instance.GetWWW(_address, _contract, _method, _params);        
       
        yield return _www;
       		
		isDataBackFromServer=true;
		
        // With _receive false the reply is ignored and the mask is left as it is here.
        if (_receive)
        {

			if(_www.error!=null)
			{
				GameMask.DestoryMask();
				UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error),BackToLoginStage);
				
			}
			else if (_source != null)
            {
               // The reply is wrapped as a type 1 value, so it is unpacked before its status flag
               // is read.
               _source.OnWCF(_contract, _method, new WCFValue(true,  Encoding.UTF8.GetString(_www.bytes)));
					// Responses to Novice_Step keep the mask after the handler runs.
					if (isDataBackFromServer&&_method!="Novice_Step")
					{
						GameMask.DestoryMask();
					}
					
				}
                else
                {
                    Debug.Log("_source == null");
                }               
           
        }


    }
	
	private void BackToLoginStage()
	{
		UIManager.BackToLoginStage();
	}

}



public class WCFValue : CommunicationValueBase
{
    public WCFValue(bool _success, string _content) : base(_success, _content, 1) { }
}

public class WWWValue : CommunicationValueBase
{
    public WWWValue(bool _success, string _content) : base(_success, _content, 3) { }
}
