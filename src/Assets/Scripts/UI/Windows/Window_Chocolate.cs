using UnityEngine;

/// <summary>
/// Notice window that destroys itself outright instead of hiding.
/// </summary>
public class Window_Chocolate : MonoBehaviour {
    public UILabel Label_Sure;
    public UILabel Label_Content;
	// Use this for initialization
	void Start () {
        Label_Sure.text = LanguageManager.GetLanguage("200,012");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClickFunction()
    {
        Object.Destroy(this.gameObject);
    }
}
