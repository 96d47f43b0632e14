/*
 * Spins a loading texture every frame and reveals its area one second after Start. Every 60
 * seconds it checks whether the main city was entered. If so, it shows a prompt whose callback
 * returns to the login stage, then destroys itself.
 */
using UnityEngine;

public class Window_Loading : StageBase
{	
	public GameObject Obj_LoadingArea;
	public UITexture Texture_Loading;
	public UITexture Texture_Mask;
	
	private float showTime;
	private int speed = 5;
	
	// Use this for initialization
	void Start()
	{
		Obj_LoadingArea.SetActive(false);
		Invoke("ShowLoadingLogo", 1f);
	}

    private void ShowLoadingLogo()
    {
        Obj_LoadingArea.SetActive(true);
    }
	
	// Update is called once per frame
	void Update()
	{
		Texture_Loading.transform.Rotate(0f,0f,-1f*speed);
		showTime += Time.deltaTime;
		// The timer resets each time 60 s pass, even when no prompt is shown.
		if (showTime>60f)
		{
			showTime = 0f;
            if (GameSystem.HasEnterMainCity)
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200," + 250), BackToLoginStage);
                Destroy(gameObject);
            }
        }
	}
	
	/// <summary>
	/// 断线后返回登录界面
	/// </summary>
	private void BackToLoginStage()
	{
        UIManager.BackToLoginStage();
	}

	private void QuitGame()
	{
		Application.Quit();
	}
}
