/*
 * Holds the game's global state as static members: a one-time init guard, a seven-entry score list
 * stored in PlayerPrefs as one delimited string, inventory counters and hero levels that each map
 * to a PlayerPrefs key and are saved on every write, and the hero stat tables. A hero's level is
 * read by GetHeroPaymentById, which also recomputes the shared realSpeed and realDamage statics
 * for that hero. So the most recent such lookup, or a direct call to updateRealSpeed or
 * getRealDamage, decides those two values. getDamage, getSpeed and getHp call that lookup
 * themselves when no level is passed. Start on the scene component triggers init.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using DG.Tweening;


/// <summary>
/// 当整个游戏需要一些单例的时候，这个文件就相当于游戏的入口
/// </summary>
public class Game : MonoBehaviour
{

    //单例
    private static Game Instance = null;

    //游戏场景
    public GameObject MainSceneObject;

    /// <summary>
    /// Static, so every Game instance sees the same scene; GameSceneName reads and writes it.
    /// </summary>
    public static Game.SceneName sceneName;

    //游戏状态
    private static bool isInit = false;
    private static bool isInitRank = false;

    public static bool paySwitch = false;//false就是不支付啊，true才是支付啊


    //游戏“小关”存档
    public static int goLevel = 1;

    //角色选择存档
    public static int heroIndex = 0;

    //计算实际的速度，御剑的速度
    public static float realSpeed = 0;

    //计算实际的伤害
    public static float realDamage = 0f;


    //出来角色的高度
    public static float jumpY = 8.0f;


    //免费模式
    public static bool isShowFree = false;

    //游戏排行榜
    private static List<RankElement> ranklist;     //排行榜
    /// <summary>
    /// Per-instance flag, exposed through IsGameStart.
    /// </summary>
    public bool isGameStart;

    /// <summary>
    /// Calls initShiboyunSDK, which is guarded by isUserInit, so only the first construction logs
    /// its message.
    /// </summary>
    private Game()
    {
        Debug.Log("new Game()!");
        initShiboyunSDK();
    }

    /// <summary>
    /// Every call logs, but only the first passes the isInit guard, sets the frame rate and creates
    /// Instance.
    /// </summary>
    public static void init()
    {
        Debug.Log("game init!");
        if (isInit)
        {
            return;
        }

        isInit = true;

        // Caps rendering at 30 frames per second for the whole application.
        Application.targetFrameRate = 30;

        //创建单例
        Instance = new Game();
    }

    public static bool isUserInit = false;
    /// <summary>
    /// Sets isUserInit on the first call; later calls return at once.
    /// </summary>
    public static void initShiboyunSDK()
    {
        if (isUserInit)
            return;
        Debug.Log("init shiboyunSDK");
        isUserInit = true;
    }

    public static void exitShiboyunSDK()
    {
        

    }

    /// <summary>
    /// Loads the list from PlayerPrefs before returning it, through initRank, when isInitRank is
    /// false.
    /// </summary>
    public static List<RankElement> getRank()
    {
        if (!isInitRank)
        {
            initRank();
        }

        return ranklist;
    }

    /// <summary>
    /// Stored format is "time|score" entries joined by ';', for example "a|120;b|95" gives two
    /// entries (a,120) and (b,95). An empty or missing key yields an empty list. An entry without
    /// '|' or with a non-integer score makes element[1] or int.Parse throw. Each call builds a new
    /// list and replaces the old one.
    /// </summary>
    public static void initRank()
    {
        string strRank = PlayerPrefs.GetString("rank",string.Empty);
        
        ranklist = new List<RankElement>();
        if (strRank != string.Empty)
        {
            string[] strRankArr = strRank.Split(';');
            for (int i = 0; i < strRankArr.Length; i++)
            {
                string[] element = strRankArr[i].Split('|');
                ranklist.Add(new RankElement(element[0], int.Parse(element[1])));
            }
        }
    }

    /// <summary>
    /// Stamps the score with the current local time, adds it, sorts, trims to seven, then rewrites
    /// the whole stored string in initRank's format.
    /// </summary>
    public static void addScore2Rank(int score)
    {
        if (!isInitRank)
        {
            initRank();
        }
        System.DateTime currentTime = System.DateTime.Now;
        RankElement e = new RankElement(currentTime.ToString("yyyy年MM月dd日 HH:mm:ss"), score);;
        ranklist.Add(e);

        // r2 minus r1 sorts highest score first: for r1=95 and r2=120 the result is 25, so 95 goes
        // after 120.
        Comparison<RankElement> comparison = (RankElement r1, RankElement r2) =>
        {
            return r2.score - r1.score;
        };

        ranklist.Sort(comparison);

        // Only one entry is added per call, so dropping index 7 after the sort brings an
        // eight-entry list back to seven by removing the lowest score.
        if (ranklist.Count > 7)
        {
            ranklist.RemoveAt(7);
        }

        // split starts empty so the first entry has no leading ';'. The time text holds spaces and
        // ':' but neither '|' nor ';', so it splits back cleanly.
        string split = string.Empty;
        string strRank = string.Empty;
        for (int i = 0; i < ranklist.Count; i++)
        {
            strRank += split + ranklist[i].time + "|" + ranklist[i].score;
            split = ";";
        }
        PlayerPrefs.SetString("rank", strRank);

        PlayerPrefs.Save();
    }

    //========================================================================================

    ~Game()
    {

    }

    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        // Unity calls Start on the scene component, which routes into the guarded static init.
        init();
    }

    /// <summary>
    /// Stays null until InitHeroes or initHerosByAsset parses the hero config.
    /// </summary>
    public static JsonData heroesConfig = null;



    public static int LevelMax
    {
        get
        {
            // Fixed number of levels: always 20.
            return 20;

        }
    }

    /// <summary>
    /// Backing values are Init=0, Main=1, Game=2.
    /// </summary>
    public enum SceneName: int
    {
        Init,
        Main,
        Game
    };

    /// <summary>
    /// Each inventory property maps to its own PlayerPrefs key with default 0. The setter calls
    /// Save at once, so every assignment is written to disk.
    /// </summary>
    public static int GameCrystal
    {
        get
        {
            return PlayerPrefs.GetInt("Crystal", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Crystal", value);
            PlayerPrefs.Save();
        }
    }

    public static int GameRebornPotion
    {
        get
        {
            return PlayerPrefs.GetInt("RebornPotion", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RebornPotion", value);
            PlayerPrefs.Save();
        }
    }

    public static int GamePotion
    {
        get
        {
            return PlayerPrefs.GetInt("Potion", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Potion", value);
            PlayerPrefs.Save();
        }
    }

    public static int GameShield
    {
        get
        {
            return PlayerPrefs.GetInt("Shield", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Shield", value);
            PlayerPrefs.Save();
        }
    }


    public static int Horse {
        get
        {
            return PlayerPrefs.GetInt("horsePayment", 0);
        }
        set
        {
            PlayerPrefs.SetInt("horsePayment", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Comma-separated string defaulting to six zeros; splitting it is left to callers.
    /// </summary>
    public static string Babies
    {
        get
        {
                return PlayerPrefs.GetString("BabiesPayment", "0,0,0,0,0,0");
        }
        set
        {
            PlayerPrefs.SetString("BabiesPayment", value);
            PlayerPrefs.Save();
        }
    }

    public static int GameLevel
    {
        get
        {
            return PlayerPrefs.GetInt("GameLevel", 0);
        }
        set
        {
            PlayerPrefs.SetInt("GameLevel", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// HeroA and TankA default to 1, while HeroB and TankB default to 0.
    /// </summary>
    public static int GameHeroA
    {
        get
        {
            return PlayerPrefs.GetInt("HeroA", 1);
        }
        set
        {
            PlayerPrefs.SetInt("HeroA", value);
            PlayerPrefs.Save();
        }
    }

    public static int GameHeroB
    {
        get
        {
            return PlayerPrefs.GetInt("HeroB", 0);
        }
        set
        {
            PlayerPrefs.SetInt("HeroB", value);
            PlayerPrefs.Save();
        }
    }

    public static int GameTankA
    {
        get
        {
            return PlayerPrefs.GetInt("TankA", 1);
        }
        set
        {
            PlayerPrefs.SetInt("TankA", value);
            PlayerPrefs.Save();
        }
    }

    public static int GameTankB
    {
        get
        {
            return PlayerPrefs.GetInt("TankB", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TankB", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Reads key "HeroId_&lt;id&gt;". Hero 0 counts as status 1 when nothing is stored, but that
    /// value is not written back. It then recomputes realSpeed and realDamage with status as the
    /// level. Example: id 0 unset gives status 1, getSpeed 64 and realSpeed 15-(64-62)*0.23=14.54,
    /// while getDamage 62 gives realDamage 85.
    /// </summary>
    public static int GetHeroPaymentById(int id)
    {
        int status = PlayerPrefs.GetInt("HeroId_"+id, 0);
        if (id == 0 && status == 0)
        {
            status = 1;
        }

        updateRealSpeed(id,status);
  
        getRealDamage(id, status);

        return status;
    }

    /// <summary>
    /// Writes and saves the status, then refreshes realSpeed and realDamage for this hero. It
    /// returns the status it was given.
    /// </summary>
    public static int setHeroPayment(int id,int status)
    {
        PlayerPrefs.SetInt("HeroId_" + id, status);
        PlayerPrefs.Save();
        Debug.Log(id);
        updateRealSpeed(id, status);

        getRealDamage(id, status);
        return status;
    }

    //是否解锁隐藏关卡
    public static bool GameStageUnlock
    {
        get
        {
            // Stored as an int, and only 1 reads as true; any other stored value reads false.
            int unlock = PlayerPrefs.GetInt("StageUnlock", 0);
            return unlock == 1;
        }
        set
        {
            PlayerPrefs.SetInt("StageUnlock", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Separate key from GameCrystal, so the two counts are independent.
    /// </summary>
    public static int GameBattleCrystal
    {
        get
        {
            return PlayerPrefs.GetInt("BattleCrystal", 0);
        }
        set
        {
            PlayerPrefs.SetInt("BattleCrystal", value);
            PlayerPrefs.Save();
        }
    }

    //====================================
    // 成员属性
    //--------------------------------
    public SceneName GameSceneName{
        // Instance wrapper over the static sceneName.
        get
        {
            return Game.sceneName;
        }
        set{
            sceneName = value;
        }
    }

	public bool IsGameStart {
		get {
			return this.isGameStart;
		}
		set {
			this.isGameStart = value;
		}
	}
    //=====================================
    // 成员方法
    //--------------------------------------
    public static void InitHeroes(Action next= null)
    {
        // Loads the config through FileUtil. The callback parses the trimmed text when it is
        // non-null and otherwise leaves heroesConfig as it was. next runs in both cases, so it may
        // see heroesConfig still null.
        FileUtil.getInstance().loadfile<string>("jar:{0}Config/Heroes.json", (string textConf) =>{
            if (textConf != null) {
                heroesConfig = LitJson.JsonMapper.ToObject(textConf.Trim());
            }
            if (next != null) {
                next();
            }
        });

    }
    /// <summary>
    /// iOS代码包里面不用file，需要跟android区分
    /// </summary>
    public static void initHerosByAsset(string text)
    {
        // Synchronous alternative to InitHeroes; text must be non-null because Trim is called on
        // it.
        heroesConfig = LitJson.JsonMapper.ToObject(text.Trim());
    }
     //角色属性配置，攻击和御剑速度变化
    private static int[] bulletDamageBase = {62,78,79,73,75,82,85,69}; //镇元： 62   万寿  78   梅花   79    阿紫  73    何仙姑  75  女娲   82   白骨   85   司小姐  69
    /// <summary>
    /// The damage, speed and HP tables each hold eight entries indexed by hero index, so only ids 0
    /// to 7 work in getDamage, getSpeed and getHp.
    /// </summary>
    private static int[] bulletSpeedBase = {64,76,69,81,75,83,80,78}; //镇元： 64   万寿  76   梅花   69    阿紫  81    何仙姑  75  女娲   83   白骨   80   司小姐  78

    private static int[] heroHpBase = {80,95,85,80,74,81,83,78};

    public static int damage = 100;

    public static int speed = 100;

    /// <summary>
    /// A level of 0 becomes 1. A level of -1 means the stored level is used, also mapped 0 to 1.
    /// The result is base plus level minus 1, for example hero 1 at level 3 gives 78+2=80. The -1
    /// lookup also updates realSpeed and realDamage as a side effect.
    /// </summary>
    public static int getDamage(int heroIndex,int lv=-1){
        lv = lv == 0 ? 1 : lv;
        if (lv == -1)
        {
            int realLv = GetHeroPaymentById(heroIndex);
            realLv = realLv == 0 ? 1 : realLv;
            return bulletDamageBase[heroIndex] + realLv - 1;
        }
        return bulletDamageBase[heroIndex] + lv - 1;
    }

    /// <summary>
    /// Maps the damage stat to a tier and stores the tier in realDamage as well as returning it.
    /// Tiers: up to 65 gives 85, 70 gives 100, 75 gives 120, 80 gives 130, 82 gives 150, 84 gives
    /// 170, 85 gives 200, 89 gives 250, 93 gives 340, 96 gives 400, and anything higher gives 500.
    /// Example: stat 86 gives 250.
    /// </summary>
    public static int getRealDamage(int heroIndex,int lv=-1){
        
        int damageBase = getDamage(heroIndex, lv);

        if (damageBase <= 65)
        {
            realDamage = 85f;
            return 85;
        }
        

        if (damageBase <= 70)
        {
            realDamage = 100f;
            return 100;
        }
        if (damageBase <= 75)
        {
            realDamage = 120f;
            return 120;
        }
        if (damageBase <= 80)
        {
            realDamage = 130f;
            return 130;
        }

        if (damageBase <= 82)
        {
            realDamage = 150f;
            return 150;
        }

        if (damageBase <= 84)
        {
            realDamage = 170f;
            return 170;
        }
        if (damageBase <= 85)
        {
            realDamage = 200f;
            return 200;
        }
        if (damageBase <= 89)
        {
            realDamage = 250f;
            return 250;
        }
        if (damageBase <= 93)
        {
            realDamage = 340f;
            return 340;
        }


        if (damageBase <= 96)
        {
            realDamage = 400f;
            return 400;
        }
        if (damageBase <= 98)
        {
            realDamage = 500f;
            return 500;
        }
        if (damageBase >= 99)
        {
            realDamage = 500f;
            return 500;
        }
        return 85;
    }

    public static void updateRealSpeed(int id=0, int lv=-1){
        // This local hides the static speed field; only realSpeed is written.
        int speed = getSpeed(id, lv);
        // Piecewise linear in which a higher stat lowers realSpeed. Stat 79 gives 15-17*0.23=11.09
        // and stat 80 gives 11.0. Stat 81 gives 11-0.35=10.65 and stat 95 gives 7.4-5*0.2=6.4.
        if (speed <= 79)
        {
            realSpeed = 15.0f - (speed - 62) * 0.23f;
        }else if (speed <= 90)
        {
            realSpeed = 11.0f - (speed - 80) * 0.35f;
        }
        else
        {
            realSpeed = 7.4f - (speed - 90) * 0.2f;
        }
        // Floor of 4: from stat 107 up, 7.4-(stat-90)*0.2 is 4 or less and is clamped to 4.
        if (realSpeed <= 4f)
        {
            realSpeed = 4;
        }
    }
    
    /// <summary>
    /// Same level handling as getDamage, using the speed table; for example hero 3 at level 1 gives
    /// 81.
    /// </summary>
    public static int getSpeed(int heroIndex,int lv=-1){
        lv = lv == 0 ? 1 : lv;
        if (lv == -1)
        {
            int realLv = GetHeroPaymentById(heroIndex);
            realLv = realLv == 0 ? 1 : realLv;
            return bulletSpeedBase[heroIndex] + realLv  - 1;
        }
        return bulletSpeedBase[heroIndex] + lv  - 1;
    }

    /// <summary>
    /// Unlike getDamage, level 0 is not mapped to 1. Levels 0 and 1 both return the base HP. From
    /// level 2 the result adds 50 plus 10 per level above 2, so hero 0 at level 3 gives
    /// 80+50+10=140.
    /// </summary>
    public static int getHp(int heroIndex, int lv= -1)
    {
        if (lv == -1)
        {
            lv = GetHeroPaymentById(heroIndex);
        }

        if (lv >= 2)
        {
            return (lv - 2) * 10 + heroHpBase[heroIndex] + 50;
        }

        return heroHpBase[heroIndex];
    }

    
    
    public static bool babySelectDefault = false;

    public static bool horseSelectDefault = false;

    public static bool equipSelectDefault = false;

    public static bool checkPointSelectDefault = false;

    public static bool bossTipSelectDefault = false;
}
