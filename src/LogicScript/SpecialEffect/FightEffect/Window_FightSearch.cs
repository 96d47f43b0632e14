/*
 * Runs a search animation: three dots light in a repeating pattern while fr, a FightReadyStage
 * found by name in the scene, is checked for a search result. GetResult and GetQuickResult read
 * fr.isSearchResult. A positive value reveals the matching result graphic, then scales the window
 * out and calls fr.search_CB. A zero value keeps the search going until searchCount reaches 9.
 */
using UnityEngine;

public class Window_FightSearch : StageBase
{
	/// <summary>
	/// Counts search rounds. It starts at 1, so GetResult restarts man for counts 1 through 8 and
	/// gives up on the ninth empty result.
	/// </summary>
	private int searchCount;
	public TweenPosition man;
	public UISprite dian1;
	public UISprite dian2;
	public UISprite dian3;
	private FightReadyStage fr;
	public GameObject SearchingText;
	public GameObject emeny;
	public GameObject surrender;
	public GameObject treasure;
    public UITexture trail;
    public UISprite Sprite_excla;
	
	void Start(){
		searchCount = 1;
		// show runs at once and then every 4.5 seconds.
		InvokeRepeating("show", 0, 4.5f);
		if(GameObject.Find ("FightReadyStage") != null){
			
			// The result methods read fr, so a FightReadyStage must exist in the scene before they
			// run.
			fr = GameObject.Find ("FightReadyStage").GetComponent<FightReadyStage> ();
		}
        trail.mainTexture = Resources.Load("Texture/icon/faxianjianglingxiansuo") as Texture; 
        trail.MakePixelPerfect(); 
	}
	
	
	//播放不同类型动画
	void playAnimation(int _type){
		// Type 1 shows emeny, 2 shows surrender and 4 shows trail. Any other positive value, such
		// as 3, shows treasure. Each case hides the searching text and shows the exclamation
		// sprite.
		switch(_type){
		case 1 :
			SearchingText.gameObject.SetActive(false);
			emeny.gameObject.SetActive(true);
            Sprite_excla.gameObject.SetActive(true);
			break;
		case 2 :
			SearchingText.gameObject.SetActive(false);
			surrender.gameObject.SetActive(true);
            Sprite_excla.gameObject.SetActive(true);
			break;
		case 4 :
			SearchingText.gameObject.SetActive(false);
			trail.gameObject.SetActive (true);
            Sprite_excla.gameObject.SetActive(true);
			break;
		default :
			SearchingText.gameObject.SetActive(false);
			treasure.gameObject.SetActive(true);
            Sprite_excla.gameObject.SetActive(true);
			break;
		}
	}
	
	//取得搜索结果
	private void GetResult(){
		if(fr.isSearchResult > 0){
			playAnimation(fr.isSearchResult);
			// Leaves 2.5 seconds for the result graphic before the window scales out.
			Invoke("tweenThisWindow", 2.5f);
		}else if(searchCount<9){
			man.Reset();
			searchCount++;
		}else {
			tweenThisWindow();
		}
			
	}
	
	private void GetQuickResult(){
		// Unlike GetResult, this shows no result graphic. With no result before round nine it does
		// nothing.
		if(fr.isSearchResult > 0){
			TweenScale ts = GetComponent<TweenScale>();
			ts.enabled = true;
			fr.search_CB();
		}else if(searchCount>=9){
			TweenScale ts = GetComponent<TweenScale>();
			ts.enabled = true;
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,067"), ButtonNum.OneButton);
		}
	}
	
	private void tweenThisWindow(){
			TweenScale ts = GetComponent<TweenScale>();
			ts.enabled = true;
			fr.search_CB();
	}
	
	private void Close(){
		Destroy (gameObject);
	}
	
	//让点亮起来
	private void light1(){
		dian1.fillAmount = 1;
		Invoke("dark1", 3f);
	}
	private void light2(){
		dian2.fillAmount = 1;
		Invoke("dark2", 2f);
	}
	private void light3(){
		dian3.fillAmount = 1;
		Invoke("dark3", 1f);
	}
	
	//让点灭掉
	private void dark1(){
		dian1.fillAmount = 0;
	}
	private void dark2(){
		dian2.fillAmount = 0;
	}
	private void dark3(){
		dian3.fillAmount = 0;
	}
	//让点花样亮起来
	private void show(){
		// All three dots go dark at the 3-second mark: dot 1 lights at 0 and darkens 3 s later,
		// dot 2 at 1 plus 2 s, and dot 3 at 2 plus 1 s. That leaves all dots dark for 1.5 s before
		// the next 4.5-second cycle.
		Invoke("light1",0f);
		Invoke("light2",1f);
		Invoke("light3",2f);
	}
	
	
	
	
	public override void Back ()
	{
		
	}
}
