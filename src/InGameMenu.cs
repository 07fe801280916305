/*
 * Draws the immediate-mode GUI for every menu screen from one component, choosing what to draw on
 * each OnGUI call from the pair menuScene and menuState. Awake first binds the shared Tools
 * object. Its saveload values drive the sound and music toggles, and its input state supplies taps
 * that are raycast against 3D button objects in the main menu and on the win screen. In game it
 * shows a status bar, a pause row, a win handler that advances levels or loads an episode-end
 * scene, and a paged tutorial. Other scenes get a single corner button, and any scene change sets
 * menuScene to OFF, which matches no case.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour {
	/// <summary>
	/// Together with menuScene, selects the branch OnGUI draws; the LevelSelect, EpisodeSelect and
	/// Achievements scenes ignore it.
	/// </summary>
	public MenuState menuState;
	public MenuScene menuScene;
	public GUISkin gameGUIskin;				//Global GUI style
	public Logic linkLogic;
	public Tools linkTools;
	public LogicLevelSelect linkLogicLevelSelect;
	public GameObject ToolsPrefab;
	
	//GUI
	public Texture2D bgdark;
	public Texture2D bgInGame;
	public Texture2D buttonPause;
	public Texture2D buttonClose;
	public Texture2D buttonRestart;
	public Texture2D buttonTutorial;
	public Texture2D buttonSoundOn;
	public Texture2D buttonSoundOff;
	public Texture2D buttonMusicOn;
	public Texture2D buttonMusicOff;
	public Texture2D buttonToMenu;
	public Texture2D buttonNext;
	public Texture2D buttonPrevious;
	public Texture2D oneStar;
	public Texture2D oneStarOff;
	public Texture2D buttonGameCenterTable;
	public Texture2D buttonGameCenterAchievements;
	public Texture2D buttonBUY;
	
	//Main menu
	public GameObject buttonPlay;
	public GameObject buttonSelect;
	public GameObject buttonInstructions;
	public GameObject buttonAchievements;
	/// <summary>
	/// When true, the tutorial hides its paging buttons, and Close returns straight to play and
	/// clears the flag instead of going back to the pause menu.
	/// </summary>
	public bool one;
	
	/// <summary>
	/// Indexed by currentTutorial, so it needs at least one texture before any Tutorial state is
	/// drawn.
	/// </summary>
	public Texture2D[] Tutolials;
	public int currentTutorial;
	public int lastTutorial;
	
	// Use this for initialization
	void Awake () {
		// A Tools object is created only when none exists. It is named "Tools" so that this lookup
		// and later ones find it.
		if(GameObject.Find("Tools")==null){
			GameObject toolsObject = (GameObject)Instantiate(ToolsPrefab,Vector3.zero,Quaternion.identity);
			toolsObject.name = "Tools";
			
			linkTools = toolsObject.GetComponent<Tools>();
		}else{
			linkTools = GameObject.Find("Tools").GetComponent<Tools>();
			// Only an existing Tools object gets its audio volume reset from the saved music
			// level.
			linkTools.audio.volume = linkTools.saveload.musicLevel;
		}
	}
	
	
	
	void OnGUI(){
		switch (menuScene){
			//Логика при игре в обычные уровни
		case MenuScene.InGame:
			switch (menuState) {
				//Логика непоказывания кнопок меню
			case MenuState.InActive:
				//Отрисовка голубоватого фона
				GUI.DrawTexture (new Rect(Screen.width-480,0,480,32),bgInGame);
				//Количество очков, шагов и название уровня
				GUI.Label(new Rect(Screen.width-470,0,480,32),"LEVEL "+(linkLogic.currentLevel+1),gameGUIskin.GetStyle("all"));
				GUI.Label(new Rect(Screen.width-340,0,480,32),"STEPS "+linkLogic.steps,gameGUIskin.GetStyle("all2"));
				GUI.Label(new Rect(Screen.width-200,0,480,32),"SCORE "+linkLogic.levelScore,gameGUIskin.GetStyle("all"));
				//Кнопка меню
				if (GUI.Button(new Rect(Screen.width-64,0,64,64), buttonPause, gameGUIskin.GetStyle("all"))){
					menuState = MenuState.PauseMenu;
				}
			break;
				//Логика меню паузы
			case MenuState.PauseMenu:
				//Отрисовка голубоватого фона
				GUI.DrawTexture (new Rect(Screen.width-480,0,480,32),bgInGame);
				//Закрыть
				if (GUI.Button(new Rect(Screen.width-450,0,64,64), buttonClose, gameGUIskin.GetStyle("all"))){
					menuState = MenuState.InActive;
				}
				//Рестарт
				if (GUI.Button(new Rect(Screen.width-380,0,64,64), buttonRestart, gameGUIskin.GetStyle("all"))){
					menuState = MenuState.InActive;
					linkLogic.RestartLevel();
				}
				//Tutorial
				if (GUI.Button(new Rect(Screen.width-310,0,64,64), buttonTutorial, gameGUIskin.GetStyle("all"))){
					currentTutorial = 0;
					menuState = MenuState.Tutorial;
				}
				//Sound On/Off
				if (linkTools.saveload.soundLevel == 0.0f){
					if (GUI.Button (new Rect(Screen.width-240,0,64,64), buttonSoundOff, gameGUIskin.GetStyle("all"))){
						linkTools.SetSoundOn();
					}
				}else{
					if (GUI.Button (new Rect(Screen.width-240,0,64,64), buttonSoundOn, gameGUIskin.GetStyle("all"))){
						linkTools.SetSoundOff();
					}
				}
				//Music On/Off
				if (linkTools.saveload.musicLevel == 0.0f){
					if (GUI.Button (new Rect(Screen.width-170,0,64,64), buttonMusicOff, gameGUIskin.GetStyle("all"))){
						linkTools.SetMusicOn();
					}
				}else{
					if (GUI.Button (new Rect(Screen.width-170,0,64,64), buttonMusicOn, gameGUIskin.GetStyle("all"))){
						linkTools.SetMusicOff();
					}
				}
				//To menu
				if (GUI.Button(new Rect(Screen.width-100,0,64,64), buttonToMenu, gameGUIskin.GetStyle("all"))){
					// OFF has no case in this switch, so later OnGUI calls before the scene load
					// takes effect draw nothing.
					menuScene = MenuScene.OFF;
					linkTools.backgroundmusic.ChangePlayList(0);
					Application.LoadLevel("LevelSelect");
				}
			break;
			//Логика выйгрыша в уровень
			case MenuState.GameWin:
				// Reached when buttonPlay compares equal to null, for example after it has been
				// destroyed. The last index of each 25-level block stores an episode number and
				// loads the episode-end scene. For example, currentLevel 49 stores ecnum 1. Every
				// other level moves on by one index.
				if(buttonPlay==null){
					if(linkLogic.currentLevel==24){
						PlayerPrefs.SetInt("ecnum",0);
						Application.LoadLevel("EpisodeEnd");
					}else if(linkLogic.currentLevel==49){
						PlayerPrefs.SetInt("ecnum",1);
						Application.LoadLevel("EpisodeEnd");
					}else if(linkLogic.currentLevel==74){
						PlayerPrefs.SetInt("ecnum",2);
						Application.LoadLevel("EpisodeEnd");
					}else if(linkLogic.currentLevel==99){
						PlayerPrefs.SetInt("ecnum",3);
						Application.LoadLevel("EpisodeEnd");
					}else{
						linkLogic.currentLevel ++;
						linkLogic.LoadLevel();
					}
					// Puts time back at normal speed on both the episode-end path and the
					// next-level path.
					Time.timeScale = 1;
				}
				if(linkTools.input.mouseup){
					Ray ray = Camera.main.ScreenPointToRay(linkTools.input.position);
					RaycastHit hit;
	 				if(Physics.Raycast(ray,out hit)){
						// The input is reset as soon as the ray hits any collider, before the hit
						// is compared with the buttons, so a hit on an unmatched object still uses
						// up the tap.
						linkTools.input.Reset();
						if(hit.collider.gameObject == buttonPlay){
							if(buttonPlay.GetComponent<GameWin>().ClickOnMyBubble()){
							}
						}else if(hit.collider.gameObject == buttonSelect){
							// Destroys the win object and reloads the same currentLevel, which is
							// not incremented. The state also switches to InActive, so the null
							// check above cannot advance the level once the destroyed object
							// compares equal to null.
							Destroy(buttonPlay);
							linkLogic.LoadLevel();
							menuState = MenuState.InActive;
							Time.timeScale = 1;
						}else if(hit.collider.gameObject == buttonInstructions){
							menuScene = MenuScene.OFF;
							Time.timeScale = 1;
							Application.LoadLevel("LevelSelect");
						}else if(hit.collider.gameObject == buttonAchievements){
						}
					}
				}
			break;
			//Логика показывания обучения
			case MenuState.Tutorial:
				// The small 480x320 layout is used only when both dimensions are below 960x640. An
				// 800x600 screen gets it, centered at (160, 140). A 1024x600 screen gets the large
				// layout at (32, -20), partly off screen vertically.
				if(Screen.width<960 && Screen.height<640){
					GUI.BeginGroup(new Rect(Screen.width/2-240,Screen.height/2-160,480,320), gameGUIskin.GetStyle("all"));
						GUI.DrawTexture (new Rect(0,0,480,320),Tutolials[currentTutorial]);
						// The Previous button is hidden on the first page and the Next button on
						// the last, which keeps currentTutorial within the array bounds.
						if(currentTutorial!=0 && !one){
							if (GUI.Button(new Rect(0,256,64,64), buttonPrevious, gameGUIskin.GetStyle("all"))){
								currentTutorial--;
							}
						}
						if(currentTutorial!=(Tutolials.Length-1) && !one){
							if (GUI.Button(new Rect(416,256,64,64), buttonNext, gameGUIskin.GetStyle("all"))){
								currentTutorial++;
							}
						}
						if (GUI.Button(new Rect(416,0,64,64), buttonClose, gameGUIskin.GetStyle("all"))){
							// If the tutorial was opened with one set, Close goes back to play;
							// when it was opened from the pause menu, Close returns there.
							if(one){
								menuState = MenuState.InActive;
								one = false;
							}else{
								menuState = MenuState.PauseMenu;
							}
						}
					GUI.EndGroup();
				}else{
					GUI.BeginGroup(new Rect(Screen.width/2-480,Screen.height/2-320,960,640), gameGUIskin.GetStyle("all"));
						GUI.DrawTexture (new Rect(0,0,960,640),Tutolials[currentTutorial]);
						if(currentTutorial!=0 && !one){
							if (GUI.Button(new Rect(0,576,64,64), buttonPrevious, gameGUIskin.GetStyle("all"))){
								currentTutorial--;
							}
						}
						if(currentTutorial!=(Tutolials.Length-1) && !one){
							if (GUI.Button(new Rect(896,576,64,64), buttonNext, gameGUIskin.GetStyle("all"))){
								currentTutorial++;
							}
						}
						if (GUI.Button(new Rect(896,0,64,64), buttonClose, gameGUIskin.GetStyle("all"))){
							if(one){
								menuState = MenuState.InActive;
								one = false;
							}else{
								menuState = MenuState.PauseMenu;
							}
						}
					GUI.EndGroup();
				}
			break;
		}
			break;
			//Логика при работе в главном меню
		case MenuScene.MainMenu:
			// The main menu has only InActive and Tutorial states. Any other value leaves the
			// screen blank.
			switch (menuState) {
			case MenuState.InActive:
					//закрыть игру
				if (GUI.Button(new Rect(Screen.width-64,0,64,64), buttonClose, gameGUIskin.GetStyle("all"))){
						Application.Quit();
				}
					//Sound On/Off
				if (linkTools.saveload.soundLevel == 0.0f){
					if (GUI.Button (new Rect(0,0,64,64), buttonSoundOff, gameGUIskin.GetStyle("all"))){
							linkTools.SetSoundOn();
						}
				}else{
					if (GUI.Button (new Rect(0,0,64,64), buttonSoundOn, gameGUIskin.GetStyle("all"))){
						linkTools.SetSoundOff();
					}
				}
					//Music On/Off
				if (linkTools.saveload.musicLevel == 0.0f){
					if (GUI.Button (new Rect(70,0,64,64), buttonMusicOff, gameGUIskin.GetStyle("all"))){
						linkTools.SetMusicOn();
					}
				}else{
					if (GUI.Button (new Rect(70,0,64,64), buttonMusicOn, gameGUIskin.GetStyle("all"))){
						linkTools.SetMusicOff();
					}
				}
					
					//Логика кнопки покупки (только на демо версии)
				if(linkTools.LiteVersion)
				if (GUI.Button (new Rect(0,64,128,128), buttonBUY, gameGUIskin.GetStyle("all"))){
						Application.OpenURL(linkTools.httpToFullVersion);
				}
					
					//Логика при нажатии на нопку
				if(linkTools.input.mouseup){
					Ray ray = Camera.main.ScreenPointToRay(linkTools.input.position);
					RaycastHit hit;
	 				if(Physics.Raycast(ray,out hit)){
						linkTools.input.Reset();
						if(hit.collider.gameObject == buttonPlay){
							menuScene = MenuScene.OFF;
									// Play resumes from the last opened level by setting it as the
									// level to load before the "Play" scene is loaded.
									linkTools.saveload.SetLevelToLoad(linkTools.saveload.GetLastOpenedLevel());
									Application.LoadLevel("Play");
						}else if(hit.collider.gameObject == buttonSelect){
							menuScene = MenuScene.OFF;
							Application.LoadLevel("LevelSelect");
						}else if(hit.collider.gameObject == buttonInstructions){
							// Unlike in game, this tutorial always shows its paging buttons and
							// closes back to the main menu, whatever the value of one.
							currentTutorial = 0;
							menuState = MenuState.Tutorial;
						}else if(hit.collider.gameObject == buttonAchievements){
							menuScene = MenuScene.OFF;
							Application.LoadLevel("AchievementMenu");
						}
					}
				}
			break;
				//Логика показывания обучения
			case MenuState.Tutorial:
				// Uses the same size rule and centering as the in-game tutorial.
				if(Screen.width<960 && Screen.height<640){
					GUI.BeginGroup(new Rect(Screen.width/2-240,Screen.height/2-160,480,320), gameGUIskin.GetStyle("all"));
						GUI.DrawTexture (new Rect(0,0,480,320),Tutolials[currentTutorial]);
						if(currentTutorial!=0){
							if (GUI.Button(new Rect(0,256,64,64), buttonPrevious, gameGUIskin.GetStyle("all"))){
								currentTutorial--;
							}
						}
						if(currentTutorial!=(Tutolials.Length-1)){
							if (GUI.Button(new Rect(416,256,64,64), buttonNext, gameGUIskin.GetStyle("all"))){
								currentTutorial++;
							}
						}
						if (GUI.Button(new Rect(416,0,64,64), buttonClose, gameGUIskin.GetStyle("all"))){
							menuState = MenuState.InActive;
						}
					GUI.EndGroup();
				}else{
					GUI.BeginGroup(new Rect(Screen.width/2-480,Screen.height/2-320,960,640), gameGUIskin.GetStyle("all"));
						GUI.DrawTexture (new Rect(0,0,960,640),Tutolials[currentTutorial]);
						if(currentTutorial!=0){
							if (GUI.Button(new Rect(0,576,64,64), buttonPrevious, gameGUIskin.GetStyle("all"))){
								currentTutorial--;
							}
						}
						if(currentTutorial!=(Tutolials.Length-1)){
							if (GUI.Button(new Rect(896,576,64,64), buttonNext, gameGUIskin.GetStyle("all"))){
								currentTutorial++;
							}
						}
						if (GUI.Button(new Rect(896,0,64,64), buttonClose, gameGUIskin.GetStyle("all"))){
							menuState = MenuState.InActive;
						}
					GUI.EndGroup();
				}
			break;
			}
			break;
			//Логика меню выбора уровня
		case MenuScene.LevelSelect:
				//дальше
			if (GUI.Button(new Rect(Screen.width-64,0,64,64), buttonNext, gameGUIskin.GetStyle("all"))){
				// This button stays in the scene and only asks the level-select logic to
				// deactivate the current episode.
				linkLogicLevelSelect.DeactivateEpisode();
			}
		break;
			//Логика меню выбора эпизода
		case MenuScene.EpisodeSelect:
				//дальше
			if (GUI.Button(new Rect(Screen.width-64,0,64,64), buttonNext, gameGUIskin.GetStyle("all"))){
				// Both this screen and Achievements return to MainMenu, setting OFF first so that
				// nothing more is drawn during the load.
				menuScene = MenuScene.OFF;
					Application.LoadLevel("MainMenu");
			}
		break;
			//Логика попадания в список достижений
		case MenuScene.Achievements:
				//Закрыть
			if (GUI.Button(new Rect(Screen.width-64,0,64,64), buttonNext, gameGUIskin.GetStyle("all"))){
				menuScene = MenuScene.OFF;
				Application.LoadLevel("MainMenu");
			}
		break;
		}
	}
}
