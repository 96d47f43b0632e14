using UnityEngine;

public class MergeAnimation : StageBase {
	
	// 获取PerspCamera
    private Camera PerspCamera;
	 private UICamera uiCamera;
	// Use this for initialization
	void Start () {
		uiCamera = Camera.main.GetComponent<UICamera>();
        uiCamera.useTouch = false;	
        this.PerspCamera = GameObject.Find("CameraFX").GetComponent<Camera>();
        this.PerspCamera.transform.localPosition = new Vector3(0, 80, -350);
	}
}
