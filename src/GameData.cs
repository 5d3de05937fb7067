using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using DG.Tweening;

#if UNITY_SWITCH
using nn.hid;
#endif

public class GameData: MonoBehaviour 
{
	public const int XBOX=0;
	public const int PS4=1;
	public const int NINTENDO=2;
	public const int PC=3;

	public const int ONEVONE=0;
	public const int TWOVTWO=1;
	public const int ONEVTWO=2;
	public const int TWOVONE=3;

	public static int L_NORMAL=1;
	public static int L_ULTRA;

	public int arcadeDifficulty;
	public GameObject controlPre;

	public static GameData instance;
	string fileName = "game_data";
	public GameDataJson data;

	public int platform=3;
	public int versusType;
	public int maxScore=2;
	public int gameMode;

	public int curRound=1;

	public int BGMvolume;
	public int SFXvolume;

	public List<int> unlockedCharIds=new List<int>();
	public List<int> unlockedModeIds=new List<int>();
	public List<int> allCharIds=new List<int>();
	public List<int> allModeIds=new List<int>();

	public List<Controller> controllers=new List<Controller>();
	public List<Controller> botControllers;
	List<string> joysticks;

	public List<Controller>[] players=new List<Controller>[2];
	public Controller mainKey;

	public bool isArcade;
	public Controller arcadePlayer;
	public int arcadeCurStage=-1;
	public List<int> arcadeEnemies=new List<int>();
	public int arcadeEnemyId2;
	public int arcadeRage;

	int joyDetectCounter=0;
	string joycode=string.Empty;

	#if UNITY_SWITCH
    private ControllerSupportArg controllerSupportArg;
	#endif

	public bool autoConSupport=true;
	public bool controllerChange;
	public bool controllerUpdate;
	public int activeCon;

	public bool isFirstintro=true;
	public bool isAttractMode;
	public bool firstApplet;
	public string prevLoadedScene=string.Empty;

	public Dictionary<string,int> charDict=new Dictionary<string, int>
	{
		{"RANDOM",99},
		{"AKIFU",0},
		{"TUMINI",1},
		{"DJARWANI",2},
		{"NYAMMO",3},
		{"ROBIN",4},
		{"BRODIN",5},
		{"BUDI",6},
		{"YAYUK",7},
		{"DOLAH",8},
		{"DONNA",9},
		{"RADEN",10},
	};
	Dictionary<string,int> tempDict=new Dictionary<string, int>();
	public Dictionary<string,int> modeDict=new Dictionary<string, int>
	{
		{"RANDOM",99},
		{"CLASSIC",0},
		{"CIRCLE",1},
		{"BUMPER",2},
		{"CORNER",3},
		{"RING",4},
		{"CHAOS",5},
	};

	public Dictionary<string,int> planetDict=new Dictionary<string, int>
	{
		{"EARTH",0},
		{"MARS",1},
		{"VENUS",2},
		{"JUPITER",3},
		{"SATURN",4},
		{"NEPTUNE",5},
	};
	
	public List<int> charRival;

	void Awake()
	{
		if(instance==null)
		{
			instance= this;
			LoadGameData();
			InitBuildSettings();
			InitCharsAndStages();

			if(Constant.EXPOMODE ||Constant.DEMOMODE )
			{
				maxPlayer=2;
			}
			else
				maxPlayer=4;
			
			if(Constant.SWITCHMODE)
				InitSwitchControllers();
			InitControllers();



			
		}
		
		else if (instance != this){
			Destroy (gameObject);   
		}  

		DontDestroyOnLoad(gameObject);
		DOTween.Init();
		DOTween.defaultTimeScaleIndependent=true;
	}

	void LoadGameData()
	{
		string filePath;
		string dataAsJson;
		
		if(Constant.DEBUGMODE)
		{
			if(Directory.Exists("Assets/Resources/GameData"))
				Directory.Move("Assets/Resources/GameData","Assets/GameData");
			filePath = Path.Combine(Application.streamingAssetsPath, fileName);
			dataAsJson = File.ReadAllText(filePath);
		}
		else
		{
			if(Directory.Exists("Assets/GameData"))
				Directory.Move("Assets/GameData","Assets/Resources/GameData");
			filePath = "GameData/" + fileName;
			TextAsset textAsset= Resources.Load<TextAsset>(filePath);
			dataAsJson = textAsset.text;
		}

		data = JsonUtility.FromJson<GameDataJson>(dataAsJson);
	}

	public void UpdateCharDict()
	{
		foreach(KeyValuePair<string,int> pair in charDict)
		{
			print(pair.Key);
		}

		if(firstInit)
			return;
		
		for(int i=0;i<charDict.Count-1;i++)
		{
			print("renaming "+(i));
			RenameDictionary(charDict,data.characters[i].charName.ToUpper(),TextData.instance.charData.character[i].name);
		}	
		firstInit=true;
	}

	void RenameDictionary<Tkey, TValue>(Dictionary<Tkey, TValue> dic, Tkey fromKey, Tkey toKey) 
	{
        if (!dic.ContainsKey(fromKey)) return;
        TValue value = dic[fromKey];
        dic.Remove(fromKey);
        dic[toKey] = value;
    }

	void AddDictionary<Tkey, Tvalue>(Dictionary<Tkey, Tvalue> fromDic, Dictionary<Tkey, Tvalue> toDic) 
	{
        foreach(KeyValuePair<Tkey, Tvalue> pair in fromDic)
		{
			toDic.Add(pair.Key,pair.Value);
		}
    }

	public int maxPlayer;

	public int[] handles;
	public int numHandles;

	void InitBuildSettings()
	{
		Constant.DEMOMODE=data.build.demoVersion;
		Constant.VERSION=data.build.version;
		Constant.EXPOMODE=data.build.expoMode;
		Constant.DEBUGMODE=data.build.debugMode;
		Constant.CHEATMODE=data.build.cheatMode;
		Constant.SWITCHMODE=data.build.switchMode;
		Constant.PSMODE=data.build.psMode;

		platform=XBOX;
		
		Constant.PSMODE=false;
		Constant.SWITCHMODE=false;

		if(Constant.SWITCHMODE)
		{
			platform=NINTENDO;
			
			Controller.CONFIRM="ultra";
			Controller.BACK="dash";
			Controller.enableDashLR=false;
			autoConSupport=true;
		}	
		
		else if(Constant.PSMODE)
		{
			platform=PS4;
			Controller.enableDashLR=true;
			autoConSupport=false;
		}
	}

	void InitCharsAndStages()
	{
		foreach(string unlockedChar in data.gameplay.unlockedCharacters)
		{
			unlockedCharIds.Add(charDict[unlockedChar]);
		}

		foreach(string mode in data.gameplay.unlockedModes)
		{
			unlockedModeIds.Add(modeDict[mode]);
		}

		foreach(int modeId in modeDict.Values)
		{
			if(modeId<Gameplay.CHAOS)
			{
				allModeIds.Add(modeId);
			}
		}

		foreach(int charId in charDict.Values)
		{
			if(charId<10)
			{
				allCharIds.Add(charId);
			}
		}

		charRival=new List<int>{1,0,5,7,6,2,4,3,9,8};
	}

	void InitSwitchControllers()
	{
		#if UNITY_SWITCH
		if(Constant.EXPOMODE)
		{
			npadIds=new NpadId[] {NpadId.Handheld, NpadId.No1, NpadId.No2};
		}

		else
		{
			npadIds=new NpadId[] {NpadId.Handheld, NpadId.No1, NpadId.No2,NpadId.No3,NpadId.No4};
		}
		Npad.Initialize(); 

		Npad.SetSupportedIdType(npadIds);

		NpadJoy.SetHoldType(NpadJoyHoldType.Horizontal);

		Npad.SetSupportedStyleSet(NpadStyle.FullKey | NpadStyle.Handheld | NpadStyle.JoyDual | NpadStyle.JoyLeft | NpadStyle.JoyRight);
		
		for(int i=1;i<npadIds.Length;i++)
		{
			NpadJoy.SetAssignmentModeDual(npadIds[i]); 
		}
		#endif
	}
	
	#if UNITY_SWITCH
	NpadId[] npadIds;
	#endif
	
	void Update()
	{
		if(joyDetectCounter==0)
		{
			joyDetectCounter=1;

			string controlCount=string.Empty;
			
			if(Constant.SWITCHMODE)
			{
				#if UNITY_SWITCH
				activeCon=0;
				for(int i=0;i<npadIds.Length;i++)
				{
					if(Npad.GetStyleSet(npadIds[i])!=NpadStyle.None)
						activeCon++;
					controlCount+=Npad.GetStyleSet(npadIds[i]).ToString();
				}

				if(controlCount!=joycode)
				{
					controllerChange=true;
					if(autoConSupport)
						ShowControllerSupport();
				}
				else
				{
					controllerChange=false;
				}
				#endif
			}
			else
			{
				string[] joys=Input.GetJoystickNames();
				activeCon=0;
				for(int i=0;i<joys.Length;i++)
				{
					if(!string.IsNullOrEmpty(joys[i]))
					{
						activeCon++;
						controlCount+="1";
					}
					else
					{
						controlCount+="0";
					}
				}

				if(controlCount!=joycode)
				{
					controllerChange=true;

					
					InitControllers();
				}
				else
				{
					controllerChange=false;
				}
			}
		}
		else
		{
			joyDetectCounter--;
		}
	}

	

	public void InitControllers()
	{
		for(int i=0;i<controllers.Count;i++)
		{
			Destroy(controllers[i].gameObject);
		}
		
		controllers=new List<Controller>();

		string[] joys=Input.GetJoystickNames();
		joysticks=new List<string>();
		string joyText=string.Empty;
		joycode=string.Empty;

		if(Constant.SWITCHMODE)
		{
			#if UNITY_SWITCH
			int gamePadCount=1;

			for(int i=0;i<npadIds.Length;i++)
			{
				if(Npad.GetStyleSet(npadIds[i])!=NpadStyle.None)
				{
					joysticks.Add(Npad.GetStyleSet(npadIds[i]).ToString());
					joysticks[joysticks.Count-1]=gamePadCount.ToString()+joysticks[joysticks.Count-1];
					joyText+=joysticks[joysticks.Count-1]+" | ";

					Controller thisCon=Instantiate(controlPre,this.transform).GetComponent<Controller>();
					thisCon.Init(1+gamePadCount);
					controllers.Add(thisCon);
					thisCon.npadId=npadIds[i];
					thisCon.npadStyle=Npad.GetStyleSet(npadIds[i]);
					thisCon.InitVibration();
		
	
					if(Npad.GetStyleSet(npadIds[0])==NpadStyle.None)
					{
						thisCon.slotNumber=i;
					}
					else
					{
						thisCon.slotNumber=(i+1);
					}

					gamePadCount++;
				}

				joycode+=Npad.GetStyleSet(npadIds[i]).ToString();
			}
			#endif
		}
		else
		{
			for(int i=0;i<joys.Length;i++)
			{
				if(!string.IsNullOrEmpty(joys[i]))
				{
					joysticks.Add(joys[i]);
					int joyNumber=(i+1);
					joysticks[joysticks.Count-1]=joyNumber.ToString()+joysticks[joysticks.Count-1];
					joyText+=joysticks[joysticks.Count-1]+" | ";
					joycode+="1";
				}
				else
				{
					joycode+="0";
				}
			}
	
			int maxKeyboards=instance.isArcade?1:2;

			int keyboardCount=Mathf.Clamp(4-joysticks.Count,0,maxKeyboards);

			if(Constant.SWITCHMODE)
				keyboardCount=0;

			for(int i=0;i<keyboardCount;i++)
			{
				
				Controller keyCon=Instantiate(controlPre,this.transform).GetComponent<Controller>();
				keyCon.Init(i);
				keyCon.isKeyboad=true;
				keyCon.slotNumber=i;
				controllers.Add(keyCon);
				platform=PC;
			}

			for(int i=0;i<joysticks.Count;i++)
			{

				Controller thisCon=Instantiate(controlPre,this.transform).GetComponent<Controller>();
				thisCon.Init(1+int.Parse(joysticks[i].Substring(0,1)));
				if(joysticks[i].Contains("Wireless") || joysticks[i].Contains("wireless") || joysticks[i].Length<30)
				{
					thisCon.isDS4=true;
					if(i==0)
						platform=PS4;
				}
				else
				{
					if(i==0)
						platform=XBOX;
				}
				thisCon.slotNumber=keyboardCount+i;
				controllers.Add(thisCon);
			}
		}
		
		
		controllerUpdate=true;
	}

	public Controller CreateBotController()
	{
		Controller newCon=Instantiate(controlPre,this.transform).GetComponent<Controller>();
		newCon.Init(Controller.BOT);
		botControllers.Add(newCon);
		
		return newCon;
	}

	public Controller CreateArcadeController()
	{
		Controller newCon=Instantiate(controlPre,this.transform).GetComponent<Controller>();
		newCon.Init(Controller.ARCADE);
		arcadePlayer=newCon;
		return newCon;
	}

	public void ClearBots()
	{
		for(int i=0;i<botControllers.Count;i++)
		{
			Destroy(botControllers[i].gameObject);
		}
		botControllers=new List<Controller>();
	}

	public void ShowControllerSupport()
	{

		if(Constant.SWITCHMODE)
		{
			#if UNITY_SWITCH
			controllerSupportArg.SetDefault();
			controllerSupportArg.playerCountMax=(byte)(npadIds.Length-1);
			controllerSupportArg.enableIdentificationColor=true;

			controllerSupportArg.identificationColor[0].Set(255, 128, 128, 255);		// Tone color of 1P (Red)
			controllerSupportArg.identificationColor[1].Set(128, 128, 255, 255);		// Tone color of 2P (Blue)
			controllerSupportArg.identificationColor[2].Set(128, 255, 128, 255);		// Tone color of 3P (Green)
			controllerSupportArg.identificationColor[3].Set(224, 224, 128, 255);		// Tone color of 4P (Yellow)

			controllerSupportArg.enableExplainText=true;

			ControllerSupport.SetExplainText(ref controllerSupportArg, "Red", NpadId.No1);
			ControllerSupport.SetExplainText(ref controllerSupportArg, "Blue", NpadId.No2);
			ControllerSupport.SetExplainText(ref controllerSupportArg, "Green", NpadId.No3);
			ControllerSupport.SetExplainText(ref controllerSupportArg, "Yellow", NpadId.No4);

			ControllerSupport.Show(controllerSupportArg);
			#endif
		}
		
		InitControllers();
	}

	public void GameplayControllerSupport(int playerCount)
	{
		#if UNITY_SWITCH
		controllerSupportArg.SetDefault();
		controllerSupportArg.playerCountMin=(byte)playerCount;
		controllerSupportArg.playerCountMax=(byte)(npadIds.Length-1);
		controllerSupportArg.enableIdentificationColor=true;

		controllerSupportArg.identificationColor[0].Set(255, 128, 128, 255);		// Tone color of 1P (Red)
		controllerSupportArg.identificationColor[1].Set(128, 128, 255, 255);		// Tone color of 2P (Blue)
		controllerSupportArg.identificationColor[2].Set(128, 255, 128, 255);		// Tone color of 3P (Green)
		controllerSupportArg.identificationColor[3].Set(224, 224, 128, 255);		// Tone color of 4P (Yellow)

		controllerSupportArg.enableExplainText=true;

		ControllerSupport.SetExplainText(ref controllerSupportArg, "Red", NpadId.No1);
		ControllerSupport.SetExplainText(ref controllerSupportArg, "Blue", NpadId.No2);
		ControllerSupport.SetExplainText(ref controllerSupportArg, "Green", NpadId.No3);
		ControllerSupport.SetExplainText(ref controllerSupportArg, "Yellow", NpadId.No4);

		ControllerSupport.Show(controllerSupportArg);
		#endif
		InitControllers();
	}

	bool firstInit;
}

[System.Serializable]
public class GameDataJson
{
	public BuildJson build;
	public GameplayJson gameplay;
	public BallJson ball;
	public MinionJson minion;
	public CharacterJson[] characters;
	public int totalGallery;
}

[System.Serializable]
public class BuildJson
{
	public string version;
	public bool demoVersion;
	public bool expoMode;
	public bool debugMode;
	public bool cheatMode;
	public bool switchMode;
	public bool psMode;
}

[System.Serializable]
public class GameplayJson
{
	public bool classicMinionRespawn;
	public bool circleMinionRespawn;
	public float minionRespawnDelay;
	public int[] minigameWave;
	public float minigameLifetime;
	public float botBattleDelay;
	public float gameToTitleDelay;
	public string[] unlockedCharacters;
	public string[] unlockedModes;
}

[System.Serializable]
public class BallJson
{
	public float bounceSpeedReduction;
}

[System.Serializable]
public class MinionJson
{
	public float collRadius;
	public int maxHp;
}

[System.Serializable]
public class CharacterJson
{
	public string charName;
	public string planet;
	public float collWidth;
	public float collHeight;
	public float collOffsetX;
	public float collOffsetY;
	public float moveSpeed;
	public float initPower;
	public float addPower;
	public float smashActive;
	public float smashCooldown;
	public string ultraName;
	public float ultraDuration;
	public float[] ultraParams;
}
