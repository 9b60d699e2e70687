/*
 * Keeps one persistent object that survives scene loads and mirrors player progress stored in
 * PlayerPrefs. It handles three profiles, five levels of ten mini games each, and eight
 * characters, with every key prefixed by the profile index. LoadPlayer reads those keys into the
 * struct arrays, computes a progress value, and then runs ComputeUnlock, which can rewrite level
 * unlock flags. SaveScore, AddMoney, SaveCharacters and DeletePlayer write straight back to
 * PlayerPrefs. DisplayRatePopup uses its own launch counter, which is separate from the profiles.
 */
using UnityEngine;

public class LANROREX_SavedVariables : MonoBehaviour 
{
	public string sUrlLiteIOS;
	public string sUrlIOS;
	public string sUrlLiteAndroid;
	public string sUrlAndroid;
	
	public bool bLiteVersion;
	
	/// <summary>
	/// Per-profile state filled by LoadPlayer; array sizes are fixed in CreateProfils.
	/// </summary>
	public structLevel[] tstructLevels;
	public structCharacter[] tstructCharacters;
	
	/// <summary>
	/// Struct copies chosen by other code. Their tsMiniGames field is an array reference, so a copy
	/// taken from tstructLevels shares its mini game array.
	/// </summary>
	public structLevel tCurstructLevels;
	public structCharacter tCurstructCharacters;
	
	// Save money for shop
	public int iMoney;
	
	/// <summary>
	/// Per profile, 1 once loaded and -1 if never created or deleted.
	/// </summary>
	private int[] tiExistingPlayer;
	
	private int iCurAvancement;
	private int iCurPlayer;
	
	/// <summary>
	/// Flattened trophies, indexed as level*10 + mini game, giving 50 slots.
	/// </summary>
	private int[] tiTrophies;
	
	private string[] tsLevelsNames;
	private string[] tsCharacterNames;
	private string[] tsMiniGamesNames;
	
	public struct structCharacter
	{
		public int iIndice;
		public string sName;
		public bool bDebloqued;
		public int iPrice;
	}
	
	public struct structLevel
	{
		public int iIndice;
		public bool bDebloqued;
		public string sName;
		public structMiniGame[] tsMiniGames;
	}
	
	public struct structMiniGame
	{
		public int iIndice;
		public string sName;
		public bool bAlreadyPlayed;
		public int iScore;
		public int iTrophy;
	}
	
	void Awake()
	{
		// Check if there is already a saved variable in the world
		GameObject go = GameObject.FindGameObjectWithTag("SavedVariables");
		
		DontDestroyOnLoad(gameObject);

		CreateProfils();
		// The -1 default means no current profile has been saved yet, so profile 0 is used.
		iCurPlayer = PlayerPrefs.GetInt("CurPlayer", -1);
		if(iCurPlayer == -1) iCurPlayer = 0;
		LoadPlayer(iCurPlayer);
		
		// When another tagged object already exists, this copy destroys itself and the existing
		// one is kept.
		if(go != null && go != gameObject)
		{
			Destroy(gameObject);
		}
		else
		{
			gameObject.tag = "SavedVariables";
			DontDestroyOnLoad(gameObject);
			
			CreateProfils();
			iCurPlayer = PlayerPrefs.GetInt("CurPlayer", -1);
			if(iCurPlayer == -1) iCurPlayer = 0;
			LoadPlayer(iCurPlayer);
		}
	}
	
	// Check if we must display the rate popup
	public bool DisplayRatePopup()
	{
		bool bDontWantToRate = PlayerPrefs.GetInt("bDontWantToRate", 0) == 1;
		bool bRated = PlayerPrefs.GetInt("bRated", 0) == 1;
		
		// Every call counts as one launch.
		int iNumber = PlayerPrefs.GetInt("LaunchNumber", 0)+1;
		PlayerPrefs.SetInt("LaunchNumber", iNumber);
		
		// The popup shows on every fifth counted launch unless the player has rated or declined.
		// For example, a stored 4 becomes 5, which returns true and resets the count to 0.
		if(!bDontWantToRate && !bRated && iNumber%5 == 0)
		{
			PlayerPrefs.SetInt("LaunchNumber", 0);
			return true;
		} 
		
		return false;
	}
	
	// Set Rate saving
	public void ApplicationIsRated()
	{
		PlayerPrefs.SetInt("bRated", 1);
	}
	
	// Don't want to rate this application
	public void DontRateApplication()
	{
		PlayerPrefs.SetInt("bDontWantToRate", 1);
	}
	
	public void ChangePlayer(int _iCurPlayer)
	{
		LoadPlayer(_iCurPlayer);
	}
	
	public int GetCurPlayer()
	{
		return iCurPlayer;
	}
	
	public int GetCurAvancement()
	{
		return iCurAvancement;
	}
	
	public int GetExistingPlayer(int _i)
	{
		// _i must be 0 to 2, the size of tiExistingPlayer.
		return tiExistingPlayer[_i];
	}
	
	void CreateProfils()
	{
		tstructCharacters = new structCharacter[8];
		tstructLevels = new structLevel[5];
		// Each level gets its own array of ten mini games, which LoadPlayer later fills in place.
		for(int i = 0; i < 5; i++) tstructLevels[i].tsMiniGames = new structMiniGame[10];
		
		tsLevelsNames = new string[5];
		tsCharacterNames = new string[8];
		tsMiniGamesNames = new string[10];
		tiTrophies = new int[50];

		tsLevelsNames[0] = Language.Get("MAIN_UNIVERS_NAME_0");
		tsLevelsNames[1] = Language.Get("MAIN_UNIVERS_NAME_1");
		tsLevelsNames[2] = Language.Get("MAIN_UNIVERS_NAME_2");
		tsLevelsNames[3] = Language.Get("MAIN_UNIVERS_NAME_3");
		tsLevelsNames[4] = Language.Get("MAIN_UNIVERS_NAME_4");
		
		tsCharacterNames[0] = "Ricky";
		tsCharacterNames[1] = "Ella";
		tsCharacterNames[2] = "Philippe";
		tsCharacterNames[3] = "Annabelle";
		tsCharacterNames[4] = "Marco";
		tsCharacterNames[5] = "Jimbo";
		tsCharacterNames[6] = "BigD";
		tsCharacterNames[7] = "Lulu";
		
		tsMiniGamesNames[0] = "1 2 3 Soleil!";
		tsMiniGamesNames[1] = "Course simple!";
		tsMiniGamesNames[2] = "Course tube!";
		tsMiniGamesNames[3] = "Montagnes Russes!";
		tsMiniGamesNames[4] = "Tape taupes!";
		
		tsMiniGamesNames[5] = "1 2 3 Soleil!";
		tsMiniGamesNames[6] = "1 2 3 Soleil!";
		tsMiniGamesNames[7] = "1 2 3 Soleil!";
		tsMiniGamesNames[8] = "1 2 3 Soleil!";
		tsMiniGamesNames[9] = "1 2 3 Soleil!";
		
		tiExistingPlayer = new int[3];
		for(int i = 0; i < 3; i++)
		{
			tiExistingPlayer[i] = PlayerPrefs.GetInt("ExistingPlayer"+i, -1);
			
			// The player is not defined yet
			if(tiExistingPlayer[i] == -1)
			{
				PlayerPrefs.SetInt(i+"_structCharacter_bDebloqued_0", 1);
				PlayerPrefs.SetInt(i+"_structCharacter_bDebloqued_1", 1);
				
				PlayerPrefs.SetInt(i+"_structLevel_bDebloqued_0", 1);
			}
		}
	}
	
	void LoadPlayer(int _iPlayer)
	{
		iCurAvancement = 0;
		
		int[] tiPrice = new int[8];
		tiPrice[0] = 0;
		tiPrice[1] = 0;
		tiPrice[2] = 1800;
		tiPrice[3] = 2000;
		tiPrice[4] = 2500;
		tiPrice[5] = 3000;
		tiPrice[6] = 3000;
		tiPrice[7] = 4000;
		
		// Loading also creates the profile: base unlocks, the existing flag and the
		// current-profile key are written every time.
		PlayerPrefs.SetInt(_iPlayer+"_structCharacter_bDebloqued_0", 1);
		PlayerPrefs.SetInt(_iPlayer+"_structCharacter_bDebloqued_1", 1);
		
		PlayerPrefs.SetInt(_iPlayer+"_structLevel_bDebloqued_0", 1);
	
		iCurPlayer = _iPlayer;
		
		PlayerPrefs.SetInt("ExistingPlayer"+_iPlayer, 1);
		PlayerPrefs.SetInt("CurPlayer", _iPlayer);
		
		tiExistingPlayer[_iPlayer] = 1;
		
		int iCountCharacter = 0;
		for(int i = 0; i < 8; i++)
		{
			tstructCharacters[i].iIndice = i;
			tstructCharacters[i].bDebloqued = PlayerPrefs.GetInt(_iPlayer+"_structCharacter_bDebloqued_"+i) == 1;
			if(tstructCharacters[i].bDebloqued) iCountCharacter++;
			tstructCharacters[i].sName = tsCharacterNames[i];
			tstructCharacters[i].iPrice = tiPrice[i];
			
		}
		// Two characters are always unlocked, so the six others map to 0 to 10. For example, 5
		// unlocked gives (5-2)/6*10 = 5.
		iCountCharacter = Mathf.FloorToInt((iCountCharacter-2)/6f*10f);
		
		iMoney = PlayerPrefs.GetInt(_iPlayer+"_money", 0);
		
		string str = string.Empty;
		for(int i = 0; i < 5; i++)
		{
			tstructLevels[i].iIndice = i;
			tstructLevels[i].sName = tsLevelsNames[i];
			tstructLevels[i].bDebloqued = PlayerPrefs.GetInt(_iPlayer+"_structLevel_bDebloqued_"+i) == 1;
			for(int j = 0; j < 10; j++)
			{
				str = _iPlayer+"_structLevel_"+i+"_structMiniGame_"+j;
				tstructLevels[i].tsMiniGames[j].iIndice = j;
				tstructLevels[i].tsMiniGames[j].sName = tsMiniGamesNames[j];
				tstructLevels[i].tsMiniGames[j].iScore = PlayerPrefs.GetInt(str+"_iScore", 0);
				tstructLevels[i].tsMiniGames[j].iTrophy = PlayerPrefs.GetInt(str+"_iTrophy", 0);
				tiTrophies[i*10+j] = tstructLevels[i].tsMiniGames[j].iTrophy;
				
				// Each mini game adds at most 3, so 50 games can reach 150.
				iCurAvancement += Mathf.Clamp(tstructLevels[i].tsMiniGames[j].iTrophy, 0, 3);
				
				tstructLevels[i].tsMiniGames[j].bAlreadyPlayed = (PlayerPrefs.GetInt(str+"_iIsAlreadyPlayed", 0) == 1);
			}
		}
		
		// Trophy points are scaled to 90 and rounded up, so the total tops out at 100. For
		// example, 40 points give ceil(24) = 24, and with 5 characters the total is 29.
		iCurAvancement = iCountCharacter+Mathf.CeilToInt(iCurAvancement/150f*90f);
		
		PlayerPrefs.SetInt(_iPlayer+"_Avancement", iCurAvancement);

		// Runs after the flags are read, so it can override the level unlock flags just loaded.
		ComputeUnlock();
	}
	
	public void SaveCharacters()
	{
		// Only PlayerPrefs changes here; tstructCharacters picks up the unlock on the next
		// LoadPlayer.
		PlayerPrefs.SetInt(iCurPlayer+"_structCharacter_bDebloqued_"+tCurstructCharacters.iIndice, 1);
	}
	
	public void SaveMoney()
	{
		PlayerPrefs.SetInt(iCurPlayer+"_money", iMoney);
	}
	
	public void AddMoney(int _iMoney)
	{
		iMoney += _iMoney;
		// Unlike SaveMoney, the new total is persisted right away.
		PlayerPrefs.SetInt(iCurPlayer+"_money", iMoney);
	}
	
	/// <summary>
	/// Uses the same formula as LoadPlayer but reads only PlayerPrefs, so any profile can be scored
	/// without loading it.
	/// </summary>
	public int GetAvancement(int _iPlayerIndice)
	{
		int iAvancement = 0;
		
		int iCountCharacter = 0;
		for(int i = 0; i < 8; i++)
		{
			if(PlayerPrefs.GetInt(_iPlayerIndice+"_structCharacter_bDebloqued_"+i) == 1) iCountCharacter++;
		}
		iCountCharacter = Mathf.FloorToInt((iCountCharacter-2)/6f*10f);
		
		string str = string.Empty;
		for(int i = 0; i < 5; i++)
		{
			for(int j = 0; j < 10; j++)
			{
				str = _iPlayerIndice+"_structLevel_"+i+"_structMiniGame_"+j;
				
				iAvancement += Mathf.Clamp(PlayerPrefs.GetInt(str+"_iTrophy", 0), 0, 3);
			}
		}
		
		iAvancement = iCountCharacter+Mathf.CeilToInt(iAvancement/150f*90f);

		PlayerPrefs.SetInt(_iPlayerIndice+"_Avancement", iAvancement);
		
		// Reads back the value just written, so it returns the computed progress.
		return PlayerPrefs.GetInt(_iPlayerIndice+"_Avancement", -1);
	}
	
	// Delete the given player and reload existing one. If all profils are deleted, go to the first one
	public void DeletePlayer(int _iPlayerIndice)
	{
		string str = string.Empty;
		for(int i = 0; i < 5; i++)
		{
			PlayerPrefs.DeleteKey(_iPlayerIndice+"_structLevel_bDebloqued_"+i);
			for(int j = 0; j < 10; j++)
			{
				str = _iPlayerIndice+"_structLevel_"+i+"_structMiniGame_"+j;
				PlayerPrefs.DeleteKey(str+"_iScore");
				PlayerPrefs.DeleteKey(str+"_iTrophy");
				PlayerPrefs.DeleteKey(str+"_iIsAlreadyPlayed");
			}
		}
		PlayerPrefs.DeleteKey("ExistingPlayer"+_iPlayerIndice);
		
		tiExistingPlayer[_iPlayerIndice] = -1;
		
		PlayerPrefs.SetInt(_iPlayerIndice+"_structCharacter_bDebloqued_0", 1);
		PlayerPrefs.SetInt(_iPlayerIndice+"_structCharacter_bDebloqued_1", 1);
		PlayerPrefs.SetInt(_iPlayerIndice+"_structLevel_bDebloqued_0", 1);
		
		PlayerPrefs.SetInt(_iPlayerIndice+"_money", 0);
		
		// Characters 2 to 7 lose their unlock key, while 0 and 1 were set to 1 above.
		for(int i = 2; i < 8; i++) PlayerPrefs.DeleteKey(_iPlayerIndice+"_structCharacter_bDebloqued_"+i);
		
		// If it's the current player, reload other
		if(_iPlayerIndice == iCurPlayer)
		{
			UnityEngine.Debug.Log(" on delete le player courant : "+iCurPlayer);
			bool bPlayerFound = false;
			for(int i = 0; i < 3; i++)
			{
				// The deleted slot is already -1, so the first remaining profile is loaded.
				if(tiExistingPlayer[i] != -1)
				{
					bPlayerFound = true;
					LoadPlayer(i);
					break;
				}
			}
			
			// With no profile left, loading 0 recreates it as a fresh profile.
			if(!bPlayerFound) LoadPlayer(0);
		}
	}
	
	public int SaveScore(int _iIndiceMinigame, int _iScore, int _iTrophy)
	{
		// The key uses the level index stored in tCurstructLevels, so that struct must be set
		// before scores are saved.
		string str = iCurPlayer+"_structLevel_"+tCurstructLevels.iIndice+"_structMiniGame_"+_iIndiceMinigame;
		
		tCurstructLevels.tsMiniGames[_iIndiceMinigame].iScore = _iScore;
		tCurstructLevels.tsMiniGames[_iIndiceMinigame].iTrophy = _iTrophy;
		tCurstructLevels.tsMiniGames[_iIndiceMinigame].bAlreadyPlayed = true;
		tiTrophies[tCurstructLevels.iIndice*10+_iIndiceMinigame] = _iTrophy;
		
		PlayerPrefs.SetInt(str+"_iScore", _iScore);
		PlayerPrefs.SetInt(str+"_iTrophy", _iTrophy);
		PlayerPrefs.SetInt(str+"_iIsAlreadyPlayed", 1);
		
		// Returns the index of a level newly unlocked by this score, or -1.
		return ComputeUnlock();
	}
	
	// Returns the value of the level to unlock
	private int ComputeUnlock()
	{
		int iNbTrophies = 0;
		int iMax;
		int iNewUnlock = -1;
		
		// In the lite version nothing changes and -1 is returned.
		if(!bLiteVersion)
		{
			// For each level, check the mini games of the previous level
			for(int iLevel = 1; iLevel < 3; iLevel++)
			{
				// For levels 1 and 2, a level is unlocked when the first five mini games of the
				// previous level all have a trophy above 0.
				if(iLevel < 3)
				{
					iMax = 5;
					
					for(int m = 0; m < 10; m++)
					{
						if(m < iMax && tstructLevels[iLevel-1].tsMiniGames[m].iTrophy > 0)
						{
							iNbTrophies++;
						}
					}
				}
				else if(iLevel == 3)
				{
					iMax = 30;
					for(int m = 0; m < 10; m++)
					{
						if(tstructLevels[iLevel-1].tsMiniGames[m].iTrophy > 0 && tstructLevels[iLevel-2].tsMiniGames[m].iTrophy > 0 && tstructLevels[iLevel-3].tsMiniGames[m].iTrophy > 0)
						{
							iNbTrophies+=3;
						}
					}
				}
				else
				{
					iMax = 10;
					for(int m = 0; m < iMax; m++)
					{
						if(tstructLevels[iLevel-1].tsMiniGames[m].iTrophy > 0) iNbTrophies++;
					}
				}
				
				if(iNbTrophies == iMax)
				{
					// iNewUnlock changes only when a level goes from locked to unlocked. If both
					// levels open in one call, 2 is returned.
					if(!tstructLevels[iLevel].bDebloqued) iNewUnlock = iLevel;
					tstructLevels[iLevel].bDebloqued = true;
					
					PlayerPrefs.SetInt(iCurPlayer+"_structLevel_bDebloqued_"+iLevel, 1);
				}
				else
				{
					// Falling short re-locks the level and persists 0.
					tstructLevels[iLevel].bDebloqued = false;

					PlayerPrefs.SetInt(iCurPlayer+"_structLevel_bDebloqued_"+iLevel, 0);
				}
				
				iNbTrophies = 0;
			}
		}
		
		return iNewUnlock;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
