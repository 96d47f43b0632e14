/*
 * Alert window that raises ButtonClick for a click from any sender, when something has subscribed.
 */
using UnityEngine;

public class Windows_TrailAlert : StageBase {
    public event DelegateButtonSureClick ButtonClick;
    public UILabel AlertLabel;
	// Use this for initialization
	void Start () {
	
	}

    private void OnClickFunction(GameObject _sender)
    {
        if (this.ButtonClick != null)
        {
            this.ButtonClick();
        }
    }
}
