/*
 * Single shared music and click-sound player. The static constructor builds Instance, and the
 * instance constructor takes the AudioSource from the Root component on Camera.main, so both must
 * exist the first time SoundPlayManager is touched. Stage changes call SwitchMusicByStageName,
 * which picks a clip by UI code and restarts the looping source only when the clip changes. Button
 * clicks call SetButtonClickAudio for one-shot sounds.
 */
using UnityEngine;

public class SoundPlayManager
{
	static SoundPlayManager()
	{
		Instance = new SoundPlayManager();
	}
	
	public static SoundPlayManager Instance;
	
	public AudioClip CurrentMusic;
	
	public AudioClip LoginMusic;
	public AudioClip MapMusic;
	public AudioClip FightMusic;
	public AudioClip MazeMusic;
	public AudioClip MazeFightMusic;
	public AudioClip WorldBossMusic;
	public AudioClip WorldFightMusic;
	
	public AudioClip SureClickAudio;
	public AudioClip BackClickAudio;
	
	public int LoadMusicNum = 0;
	
	AudioSource commonMusicPlayer;
	
	public SoundPlayManager()
	{
		Root mRoot = Camera.main.GetComponent<Root>();
		commonMusicPlayer = mRoot.GetComponent<AudioSource>();
		// Looping makes each background track repeat until it is replaced.
		commonMusicPlayer.loop = true;
	}
	
	/// <summary>
	/// Music switching is skipped until all nine clips, including the two click sounds, have been
	/// assigned.
	/// </summary>
	private bool isCompletedLoadMusic{
		get{
			return LoginMusic != null 
				&& MapMusic != null
				&& FightMusic != null
				&& MazeMusic != null
				&& MazeFightMusic != null
				&& WorldBossMusic != null
				&& WorldFightMusic != null
				&& SureClickAudio != null
				&& BackClickAudio != null;
		}
	}
	
	/// <summary>
	/// Restarts the current clip from the beginning. It does nothing before any clip has been
	/// chosen.
	/// </summary>
	public void PlayCurrentMusic(){
		if(CurrentMusic != null){
			commonMusicPlayer.Stop();
			commonMusicPlayer.clip = CurrentMusic;
			commonMusicPlayer.Play();
		}
	}
	
	public void SwitchMusicByStageName (UI _ui)
	{
		if(!isCompletedLoadMusic){
			return;
		}
		
		// Branch order matters: Maze and WorldBoss fights must be tested before the plain
		// FightStage branch. In the WorldBoss test, && binds tighter than ||, so GroupBattleStage
		// matches whatever FightType is. Codes not listed keep the current track.
		if(_ui.Code.Equals("LoginStage")||_ui.Code.Equals("MainCityDynamic")||_ui.Code.Equals("FightRecordStage") ||
			_ui.Code.Equals("GroupBattleOpponentStage") || _ui.Code.Equals("ArenaStage")|| _ui.Code.Equals("Arena2Stage"))
		{
			SetCurrentMusic(LoginMusic);
		}
		else if(_ui.Code.Equals("MapStage") || _ui.Code.Equals("EliteMapStage"))
		{
			SetCurrentMusic(MapMusic);
		}
		else if(_ui.Code.Equals("FightStage")&&FightStage.FightType == EnumFightType.Maze)
		{
			SetCurrentMusic(MazeFightMusic);
		}
		else if(_ui.Code.Equals("FightStage")&&FightStage.FightType == EnumFightType.WorldBoss || _ui.Code.Equals("GroupBattleStage"))
		{
			SetCurrentMusic(WorldFightMusic);
		}
		else if(_ui.Code.Equals("FightStage") || _ui.Code.Equals("StarterStage"))
		{
			SetCurrentMusic(FightMusic);
		}
		else if(_ui.Code.Equals("MiGongStage") || _ui.Code.Equals("MazeStage"))
		{
			SetCurrentMusic(MazeMusic);
		}
		else if(_ui.Code.Equals("GameWorldBossStage"))
		{
			SetCurrentMusic(WorldBossMusic);
		}
	}
	
	private void SetCurrentMusic(AudioClip _clip)
	{
		// The same clip is never restarted. CurrentMusic is updated even while sound is off, so
		// PlayCurrentMusic can start the right track later.
		if(CurrentMusic != _clip)
		{
			CurrentMusic = _clip;
			if(DataManager.SoundOption)
			{
				commonMusicPlayer.Stop();
				commonMusicPlayer.clip = _clip;
				commonMusicPlayer.Play();
			}
		}
	}
	
	/// <summary>
	/// Does nothing when AudioOption is off. Known back or close button names play the back sound,
	/// the two mask names stay silent, and any other name plays the confirm sound at volume 1.
	/// </summary>
	public void SetButtonClickAudio(string _name)
	{
		if(DataManager.AudioOption)
		{
			if(_name.Equals("Button_Back")||_name.Equals("Btn_Return")||_name.Equals("ReturnButton")||
				_name.Equals("Image Button_Back")||_name.Equals("CloseButton")||_name.Equals("Button_Return")||
				_name.Equals("ReturnBtn")||_name.Equals("Button_back")|| _name.Equals("Button_Close")||
				_name.Equals("Btn_Close"))
			{
				NGUITools.PlaySound(BackClickAudio,1f);
			}
			else if(_name.Equals("Sprite_Mask")||_name.Equals("SpriteMask"))
			{
				return;
			}
			else
			{
				NGUITools.PlaySound(SureClickAudio,1f);
			}
		}
	}
}
