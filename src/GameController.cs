/*
 * Runs a side-scrolling stage: tuning values come from two JSON text assets, then timers spawn
 * obstacles and refill skill power, and keyboard input drives jumping, skills, hero switching and
 * pause dialogs. createRoadBlock counts spawn ticks and swaps in a boss at set counts, and
 * nextCheckPoint advances Game.goLevel, swaps stage art and restarts the spawn timer. HP, score
 * and power live in fields here, and other components change them through updateGUI, which
 * dispatches to handlers registered in initGuiActions. Purchase flows freeze play with
 * Time.timeScale 0, and on success they rebuild the hero from Game's payment status and resume.
 * Start must finish loading config (initOk) before Enter can begin play.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZXing;
using ZXing.Common;
using System.Security.Cryptography;


public class GameController : BaseScene
{
    /// <summary>
    /// Defaults that Start overwrites from gameConfig. rbInterval sets the spawn period, startDelay
    /// delays the first timer ticks, heroGravity and bulletInterval reach the hero only through
    /// setGravity, and jumpY is the jump strength.
    /// </summary>
    float rbInterval = 2f,
          startDelay=0.3f,
          heroGravity= 80f,
          bulletInterval=1.5f,
          jumpY=12f;
    public int level = 1;
    public GameObject[] roadBlocks;
    public GameObject boss, warning;
    GameObject hero;
    HeroController heroGO;
    public GameObject cloud, startArrow;
    public GameObject[] heroes;
    public GameObject Door;
    public GameObject[] heroBoys;
    public GameObject heroTrans, bulletTrans;
    public GameObject[] heroesBullet;
    public Sprite[] heroAvatars, babyAvatars, checkPoints;
    public Text[] skillTimes;
    public Sprite[] skill1List, skill2List, skill3List;
    public Sprite useSkillTip;
    public Image checkPointTip;
    public GameObject checkPoint;
    public Image checkPointImg, avatar;
    public GameObject mechaPanel;


    [HideInInspector]
    public static GameController gameManager;

    [HideInInspector]
    public bool hasBoss;
    public GameObject roadBlockHolder;
    [HideInInspector]
    public int cycleRate=1,createdCount =0;
    int playerHp=100, playerMaxHp =100, crossedCount=0, blastedScore =0;
    /// <summary>
    /// One value per skill; 100 or more means the skill is ready. A bought refill sets 200, which
    /// allows repeat uses without waiting: 200 → 100 → 0.
    /// </summary>
    int[] playerPower = new int[] { 100, 100, 100 };
    int roadBlockIndex = 1;
    [HideInInspector]
    public float blockMoveSpeed = -200;
    /// <summary>
    /// Together with each block's height, these bound the random vertical spawn position in
    /// createRoadBlock.
    /// </summary>
    float canvasHeight = 627f, randOffset = 49f;


    /// <summary>
    /// Filled once by initGuiActions. Dictionary.Add throws on a duplicate key, so that method must
    /// not run twice.
    /// </summary>
    private Dictionary<string, Func<object, bool>> guiActions = new Dictionary<string, Func<object, bool>>();
    [HideInInspector]
    public int crossPer;

    /// <summary>
    /// Looked up by Game.heroIndex to get a second hero id whose payment status skill 3 also
    /// requires. It has eight entries, so heroIndex must stay below 8.
    /// </summary>
    int[] cpId = { 5, 3, 7, 1, 6, 0, 4, 2 };
    Navigator nav,giftNav;
    public Image[] powerFill;
    /// <summary>
    /// Points added to each unfilled power bar per incrPower tick. It is raised to 3 by the horse
    /// bonus and reset to 2 at every checkpoint.
    /// </summary>
    int powerIncr=2;
    public HorseController horseCtrl;
    /// <summary>
    /// isStart switches Update from waiting for Enter to gameplay input. HeroDamaged gates both HP
    /// changes and boss spawning; it is cleared when leaving the scene so later hits cannot open a
    /// revive purchase.
    /// </summary>
    bool isStart, HeroDamaged=true;
    public AllGroudController allGroundCtrl;
    public Text Crossed, Blasted, lvText;
    public Image PlayerHpImg;
    public Image[] powerIcons;
    public GameObject[] Skills;


    /// <summary>
    /// Shows the Door overlay while music starts, then removes it after 2 seconds; after that the
    /// Door field refers to a destroyed object.
    /// </summary>
    protected void Awake()
    {
        Door.SetActive(true);
        AudioManager.getInstance().init();
        AudioManager.getInstance().playCurSceneMusic();
        GameObject.Destroy(Door, 2f);
    }

    bool initOk;
    JsonData changeMechaConf;
    JsonData gameConfig;
    void Start()
    {
        // Every entry into this scene restarts from stage 1.
        Game.goLevel = 1;
        DialogGlobal.setCanvas(this.transform);
        gameManager = this;
        Debug.Log("game init:" + rbInterval + "|" + level + "|"+Game.heroIndex);

        // Certain publish channels show a different checkpoint-gift label.
        if(PublishConfig.CHANNEL == "ralrimex" || PublishConfig.CHANNEL == "jalvimex-ralrimex")
        {
            checkPointGiftText.text = "3000云币";
        }

        // initGameConfigByAsset calls back synchronously, so all of this finishes inside Start and
        // initOk is already true by the first Update. gameConfig must be parsed before the Parse
        // lines read it. The hero built here gets the config gravity only later, when gameStart
        // calls setGravity.
        initGameConfigByAsset(delegate() {
            initGuiActions();
            initHero(Game.heroIndex);
            initNav();
            initGiftNav();
            rbInterval =float.Parse(gameConfig["BlockInterval"].ToString());
            startDelay = float.Parse(gameConfig["StartDelay"].ToString());
            heroGravity = float.Parse(gameConfig["HeroGravity"].ToString());
            bulletInterval = float.Parse(gameConfig["BulletInterval"].ToString());
            // The jump strength is also published to Game.jumpY for other code.
            Game.jumpY = jumpY = float.Parse(gameConfig["HeroJump"].ToString());
            crossPer = int.Parse(gameConfig["CheckPointPer"].ToString());
            initOk = true;
            hasBoss = false;
        });
    }
    Hashtable guiDatas;
    public const int WITHOUT_WARNING = 15;
    public const int CREATE_BOSS_DELAY = 8;
    [HideInInspector]
    public bool bossSound = true;
    // Update is called once per frame
    void Update()
    {

        // Input goes to exactly one consumer per frame, in priority order: an open dialog, then
        // the mecha panel, then the gift panel, then gameplay keys, and finally the start key.
        if (DialogGlobal.handleKey())
        {
            return;
        }
        else if (mechaPanel.activeSelf)
        {
            nav.navigate();
            return;
        }
        else if (giftPanel.activeSelf)
        {
            giftNav.navigate();
            return;
        }
        else if (isStart)
        {
            // The boss warning freezes Time.timeScale, so the wait is measured on the wall clock
            // with DateTime.Now. Play resumes once CREATE_BOSS_DELAY seconds have passed, checked
            // only on frames that reach this branch.
            if (bossStop)
            {
                if ((DateTime.Now - createBossStop).TotalSeconds >= CREATE_BOSS_DELAY)
                {
                    Time.timeScale = 1f;
                    bossStop = false;
                }
            }
            if (Keyboard.isKeyDownEnter)
            {
                heroGO.playerJump(1, jumpY);
            }
            else if (Keyboard.isKeyDownBack)
            {
                // Pauses while the confirm dialog is open. Confirm stops damage, records the
                // score, resets the stage and returns to RoleScene. Cancel hides the dialog and
                // resumes.
                setTimeScale(0);
                DialogGlobal.dialogConfirm("确认退出吗?", delegate() {
                    HeroDamaged = false;
                    setTimeScale(1);
                    Game.addScore2Rank(battleScoreInt);
                    Game.goLevel = 1;
                    changeScene("RoleScene");
                },delegate() {
                    DialogGlobal.hide();
                    setTimeScale(1);
                }); 
            }
            // 换英雄
            else if (Keyboard.isKeyDownNum5 || Keyboard.isKeyDownDown)
            {
                // -1 selects the switch flow itself: either buying the current hero's next tier or
                // toggling the mecha panel.
                ReChangeRole(-1);
            }
            else if (Keyboard.isKeyDownNum1 || Keyboard.isKeyDownLeft)
            {
                // 技能一
                useSkill(1);
            }
            else if (Keyboard.isKeyDownNum2 || Keyboard.isKeyDownUp)
            {
                // 技能二
                useSkill(2);
            }
            else if (Keyboard.isKeyDownNum3 || Keyboard.isKeyDownRight)
            {
                // 技能三
                useSkill(3);
            }
            else if (Keyboard.isKeyDownNum9)
            {
                // Pauses and opens the gift panel; Update then routes input to giftNav until the
                // panel closes.
                setTimeScale(0);
                giftPanel.SetActive(true);
            }
        }
        else if (Keyboard.isKeyDownEnter && !isStart)
        {
            isStart = true;
            gameStart();
        }

    }

    /// <summary>
    /// Runs once per second from gameStart and does nothing while paused. Each bar below 100 gains
    /// powerIncr, capped at 100; for example 98 + 3 gives 100. Bars at 100 or more, including 200
    /// after a refill, are left alone. powerFill must not be longer than playerPower's three
    /// entries.
    /// </summary>
    public void incrPower()
    {
        if(Time.timeScale != 0) { 
            for (int i = 0; i < powerFill.Length; i++)
            {
                if (playerPower[i] >= 100)
                {
                    continue;
                }
                playerPower[i] = Mathf.Min(playerPower[i] + powerIncr,  100);
                powerFill[i].fillAmount = Mathf.Min(playerPower[i], 100) / 100f;
            }
        }
    }

    /// <summary>
    /// Skill 2 requires the current hero's status to be at least 2. Skill 3 requires that status
    /// and the cpId hero's status to be at least 2. Otherwise a purchase runs first, and on success
    /// it continues into userSkillAction. userSkillAction then either spends 100 power or offers a
    /// paid refill. Nothing happens while the hero is already using a skill.
    /// </summary>
    public void useSkill(int skill_id, bool sound = true)
    {
        if (heroGO.getSkilling())
        {
            Debug.Log("hero has skilling");
            Debug.Log(heroGO.getSkilling());
            return;
        }
        // 检查是否满格
        int powerIndex = skill_id - 1;
        // The two status variables differ only by case: HeroPayStatus is the cpId hero's status
        // and heroPayStatus is the current hero's.
        int HeroPayStatus = Game.GetHeroPaymentById(cpId[Game.heroIndex]);
        int heroPayStatus = Game.GetHeroPaymentById(Game.heroIndex);
        bool playSound = sound;

        // The closure reads playSound when it runs, so purchase callbacks that set it to false
        // before calling this change how the skill sounds.
        Action userSkillAction = delegate() {
            if (playerPower[powerIndex] < 100)
            {
                
                setTimeScale(0);
                PayCenter.pay(Product.POWER_CHARGE, delegate(PayResult pr, Product productID) {
                    if (pr == PayResult.OK)
                    {
                        // The refill fires the skill without deducting, so 200 leaves two more
                        // ordinary uses (200 → 100 → 0) before the bar empties.
                        playerPower[powerIndex] = 200;
                        // skillTimes holds two Text entries per skill, at indices 2k-2 and 2k-1;
                        // for example skill 3 uses 4 and 5. They are shown on a refill and hidden
                        // on an ordinary use.
                        int skillTimeIndex = skill_id * 2;
                        skillTimes[skillTimeIndex - 1].enabled=(skillTimes[skillTimeIndex - 2].enabled= true);
                        powerFill[powerIndex].DOFillAmount(1f, 2f);
                        heroGO.useSkill(skill_id, playSound);
                    }
                    setTimeScale(1);
                }, "确认购买{0}吗?", Game.paySwitch);
            }
            else
            {
                setTimeScale(1);
                playerPower[powerIndex] -= 100;
                powerFill[powerIndex].fillAmount = Mathf.Min(playerPower[powerIndex], 100) / 100f;
                int skillTimeIndex = skill_id * 2;
                skillTimes[skillTimeIndex - 1].enabled = (skillTimes[skillTimeIndex - 2].enabled = false);
                // After a purchase has rebuilt the hero, this fixed sound plays here and the skill
                // itself is told not to play its own.
                if (!playSound)
                {
                    AudioManager.getInstance().playSound("果宝机甲归位");
                }
                heroGO.useSkill(skill_id, playSound);
            }
        };
        // Buying here jumps the status straight to 2, whether it was 0 or 1. The rebuilt hero gets
        // gravity and full HP, then the skill runs without its own sound. A failed purchase just
        // resumes.
        if (skill_id == 2 && heroPayStatus < 2)
        {
            setTimeScale(0);
            Product product = ProductConfig.getProductByHeroId(Game.heroIndex, heroPayStatus);
            PayCenter.pay(product, delegate (PayResult pr, Product productID)
            {
                if (pr == PayResult.OK)
                {
                    Game.setHeroPayment(Game.heroIndex, 2);
                    Game.updateRealSpeed(Game.heroIndex);
                    Game.getRealDamage(Game.heroIndex);
                    Destroy(hero);
                    initHero(Game.heroIndex);
                    heroGO.setGravity(heroGravity, bulletInterval);
                    playerHp = playerMaxHp;
                    PlayerHpImg.GetComponent<Image>().DOFillAmount(1f, 2f);
                    playSound = false;
                    userSkillAction();
                    // userSkillAction resumes the run itself, or leaves it paused for the refill
                    // dialog.
                    return;
                }
                setTimeScale(1);
            }, "确认购买{0}吗?", Game.paySwitch);

        }
        else if (skill_id == 3  && ((HeroPayStatus < 2 || heroPayStatus < 2)))
        {
            setTimeScale(0);
            List<Product> productList = new List<Product>();
            List<int> buyProds = new List<int>();
            if (heroPayStatus == 1)
            {
                productList.Add(ProductConfig.getProductByHeroId(Game.heroIndex, heroPayStatus));
                buyProds.Add(Game.heroIndex);
            }
            if (HeroPayStatus == 0)
            {
                productList.Add(ProductConfig.getProductByHeroId(cpId[Game.heroIndex], HeroPayStatus));
                productList.Add(ProductConfig.getProductByHeroId(cpId[Game.heroIndex], 1));
                buyProds.Add(cpId[Game.heroIndex]);
                buyProds.Add(cpId[Game.heroIndex]);
            }
            else if (HeroPayStatus == 1)
            {
                productList.Add(ProductConfig.getProductByHeroId(cpId[Game.heroIndex], 1));
                buyProds.Add(cpId[Game.heroIndex]);
            }
            // Keeps the longest prefix whose total stays within CHARGE_MAX. For example, with
            // prices 10, 20, 15 and a cap of 30, the totals are 10 and 30, then 45 is too much, so
            // the third item is removed from both lists. RemoveRange shortens the list to i, which
            // ends the loop.
            int price = 0;
            bool stop = false;
            for (int i=0;i< productList.Count; i++)
            {
                Debug.Log($"{i}|{productList[i]}||{ProductConfig.getPrice(productList[i])}");
                if (price + ProductConfig.getPrice(productList[i]) <= PublishConfig.CHARGE_MAX && !stop)
                {
                    price += ProductConfig.getPrice(productList[i]);
                    continue;
                }
                else
                {
                    stop = true;
                    productList.RemoveRange(i, productList.Count - i);
                    buyProds.RemoveRange(i, buyProds.Count - i);
                    continue;
                }
            }
            // On success, each entry raises its hero's status by one, so a cpId hero listed twice
            // gains 2. If the current hero was raised, it is rebuilt with its new max HP.
            // useSkill(3) then re-checks: if a trimmed list left a status below 2, another
            // purchase round is offered; otherwise the skill fires.
            PayCenter.multiPay(productList.ToArray(), delegate (PayResult pr, Product productID)
            {
                if (pr == PayResult.OK)
                {
                    for (int i = 0; i < buyProds.Count; i++)
                    {
                        Game.setHeroPayment(buyProds[i], Game.GetHeroPaymentById(buyProds[i]) + 1);
                        if (buyProds[i] == Game.heroIndex)
                        {
                            playerMaxHp = Game.getHp(Game.heroIndex);
                            playerHp = playerMaxHp;
                            Destroy(hero);
                            initHero(Game.heroIndex);
                            heroGO.setGravity(heroGravity, bulletInterval);
                            playSound = false;
                        }
                    }
                    useSkill(3, playSound);
                } else
                {
                    setTimeScale(1);
                }

            }, "确认购买{0}吗?", Game.paySwitch);
        }

        else
        {
            userSkillAction();
        }
    }
    /// <summary>
    /// Called repeatedly by InvokeRepeating. The post-increment skips the boss test on a fresh
    /// count. With crossPer 10, the tick that raises createdCount to 10 spawns a boss instead of an
    /// obstacle, as long as no boss is active and damage is enabled. crossPer must not be zero, or
    /// the modulo throws once the count is past zero.
    /// </summary>
    void createRoadBlock()
    {
        if (createdCount++ != 0 && createdCount % crossPer == 0 && !hasBoss && HeroDamaged)
        {

            // The warning path freezes play, records the wall-clock time that Update waits on, and
            // starts the repeating boss tip.
            if (crossPer != WITHOUT_WARNING)
            {
                bossSound = true;
                warning.SetActive(true);
                Time.timeScale = 0f;
                createBossStop = DateTime.Now;
                bossStop = true;
                InvokeRepeating("bossTips", 1f, 10f);
            }
            else
            {
                bossSound = false;
            }

            // createBoss also swaps to boss art, which resets createdCount to 0 for the next
            // stage.
            createBoss();
            hasBoss = true;
            cloud.SetActive(true);
            Invoke("disableCloud", 5f);
            return;
        }
        // The int overload of Random.Range excludes the maximum, so any prefab index can be
        // picked.
        int roadColIndex = UnityEngine.Random.Range(0,roadBlocks.Length);
        Vector3 pos = new Vector3(770, 0, 0);

        GameObject roadBlock = Instantiate(roadBlocks[roadColIndex], pos, Quaternion.identity) as GameObject;
        roadBlock.transform.SetParent(roadBlockHolder.transform);
        RectTransform rt = roadBlock.GetComponent<RectTransform>();
        // The range is centred on randOffset, with half the height difference each way. For
        // example, a block height of 827 gives (827 − 627) / 2 = 100, so y falls in [−51, 149].
        float min = (rt.rect.height - canvasHeight) / -2f + randOffset;
        float max = (rt.rect.height - canvasHeight) / 2f + randOffset;
        pos.y = UnityEngine.Random.Range(min, max);
        // Parenting keeps the world transform by default, which can change local scale, so the
        // scale is reset afterwards.
        roadBlock.transform.localScale = Vector3.one;
        // Range(0, 100) yields 0 to 99, so half of the blocks are flipped vertically by a negative
        // Y scale.
        if (UnityEngine.Random.Range(0, 100) >= 50)
        {
            rt.localScale = new Vector3(1, -1, 1);
        }
        roadBlock.transform.localPosition = pos;
        roadBlock.GetComponent<RoadBlockController>().rbMove(blockMoveSpeed);
        // When the block's CrossController fires with a position, the horse is sent there with a
        // time argument of four spawn intervals.
        roadBlock.GetComponentInChildren<CrossController>().onStartCallback = delegate(Vector3 pos_) {
            horseCtrl.move2Cross(pos_,rbInterval*4);
        };
    }

    void disableCloud()
    {
        cloud.SetActive(false);
    }

    int bossTipsCount = 0;
    /// <summary>
    /// The first tip shows after 1 second and then every 10 seconds. The repeat cancels itself
    /// after 8 tips or once no boss is active, and it resets the counter for the next boss.
    /// </summary>
    void bossTips()
    {
        if (bossTipsCount == 8 || !hasBoss)
        {
            bossTipsCount = 0;
            CancelInvoke("bossTips");
            return;
        }
        bossTipsCount ++;
        DialogGlobal.dialogTips("打败[东方求败], 进入下一层!");
        
    }

    // 创建boss
    void createBoss()
    {
        // The boss uses the obstacles' spawn x but a fixed height of 80, and it is parented under
        // the obstacle holder.
        Vector3 pos = new Vector3(770, 80, 0);
        GameObject bossObject = Instantiate(boss, pos, Quaternion.identity) as GameObject;
        bossObject.transform.SetParent(roadBlockHolder.transform);
        bossObject.transform.localScale = Vector3.one;
        bossObject.transform.localPosition = pos;
        setBossGround();
    }

    // 萌化机甲
    public void powerMecha()
    {
        int HeroPayStatus2 = Game.GetHeroPaymentById(Game.heroIndex);
        if (HeroPayStatus2 < 10)
        {
            setTimeScale(0);
            PayCenter.pay(Product.UPDATE_MECHA, delegate(PayResult pr, Product productID) {
                if (pr == PayResult.OK)
                {
                    HeroPayStatus2 = Game.setHeroPayment(Game.heroIndex, HeroPayStatus2 + 1);
                    if(HeroPayStatus2 == 2)
                    {
                        Destroy(hero);
                        initHero(Game.heroIndex);
                        AudioManager.getInstance().playSound("果宝机甲归位");
                        heroGO.setGravity(heroGravity, bulletInterval);                   
                    }
                    playerMaxHp = Game.getHp(Game.heroIndex);
                    playerHp = playerMaxHp;
                    PlayerHpImg.GetComponent<Image>().DOFillAmount(1f, 2f);
                    Game.damage = Game.getRealDamage(Game.heroIndex);
                    Game.speed = Game.getDamage(Game.heroIndex);
                    Game.updateRealSpeed(Game.heroIndex);
                    Game.getRealDamage(Game.heroIndex);
                    lvText.text = Convert.ToString(HeroPayStatus2 - 1);
                }
                setTimeScale(1);
            }, "加强战宝，击杀BOSS更容易!", Game.paySwitch);
        }
    }

    /// <summary>
    /// Loads both files through callbacks that share the counter. next runs only when both have
    /// parsed, so it never runs if either file comes back null.
    /// </summary>
    void initGameConfig(System.Action next)
    {
        int index = 0;
        FileUtil.getInstance().loadfile("jar:{0}Config/GameConfig.json", delegate (string textConf)
        {
            if (textConf != null)
            {
                gameConfig = JsonMapper.ToObject(textConf);
                index++;
            }
            if (index == 2)
            {
                next();
            }
        });
        FileUtil.getInstance().loadfile("jar:{0}Config/changeMecha.json", delegate (string textConf)
        {
            if (textConf != null)
            {
                changeMechaConf = JsonMapper.ToObject(textConf);
                index++;
            }
            if (index == 2)
            {
                next();
            }
        });

    }
    public TextAsset gameConfigText,rechangMechaText;
    /// <summary>
    /// Parses both assets and calls next immediately, all synchronously; Trim strips surrounding
    /// whitespace before parsing.
    /// </summary>
    void initGameConfigByAsset(System.Action next)
    {
        gameConfig = JsonMapper.ToObject(gameConfigText.text.Trim());
        changeMechaConf = JsonMapper.ToObject(rechangMechaText.text.Trim());
        next();

    }


    /// <summary>
    /// Ignored until config is loaded. The spawn period scales with screen width, so rbInterval 2
    /// on a 1920-wide screen gives 2 × 1920 / 1280 = 3 seconds. A pending horse bonus (Game.Horse
    /// == 1) is consumed here and raises powerIncr to 3.
    /// </summary>
    void gameStart()
    {
        if (!initOk)
        {
            return;
        }
        heroGO.setGravity(heroGravity, bulletInterval);
        InvokeRepeating("createRoadBlock", startDelay, rbInterval * Screen.width / 1280f);
        playerHp = playerMaxHp;
        InvokeRepeating("incrPower", startDelay, 1f);
        checkPointTip.overrideSprite = useSkillTip;
        checkPointTip.SetNativeSize();
        GameObject.Destroy(startArrow, 0.5f);
        Invoke("disableCheckPoint", 2f);
        allGroundCtrl.startMoving(rbInterval + 0.2f);
        checkPoint.SetActive(true);
        if(Game.Horse == 1)
        {
            powerIncr = 3;
            Game.Horse = 0;
        }
        HeroDamaged = true;
    }

    /// <summary>
    /// Other components pass key/value pairs. Unknown keys are ignored, and handler return values
    /// are discarded.
    /// </summary>
    public void updateGUI(Hashtable updates = null)
    {
        if (updates != null)
        {
            foreach (DictionaryEntry de in updates)
            {
                if (guiActions.ContainsKey(de.Key.ToString()))
                {
                    guiActions[de.Key.ToString()](de.Value);
                }
            }
        }
    }

    void initGuiActions()
    {
        // The value is an HP delta parsed from its string form, so it must be integer text. It is
        // doubled while a boss is active, and it is ignored once HP is at or below zero or damage
        // is disabled. For example, HP 30 with a −20 hit during a boss becomes −10, the bar
        // empties, and the revive offer opens.
        guiActions.Add("playerHp", delegate (object obj) {

            if(playerHp <= 0)
            {
                return true;
            }

            if (!HeroDamaged)
            {
                return true;
            }
            int difValue = int.Parse(obj.ToString());
            if (hasBoss)
            {
                difValue *= 2;
            }
            playerHp += difValue;
            float percent = (float) playerHp / playerMaxHp;
            // SetUpdate(true) runs the tween on unscaled time, so the bar still animates while the
            // game is frozen.
            PlayerHpImg.GetComponent<Image>().DOFillAmount(Math.Max(percent, 0), 0.5f).SetEase(Ease.Linear).SetUpdate(true);


            if(playerHp <= 0)
            {
                // HP stays at or below zero while this dialog is open, so further hits return
                // early. Declining ends the run the same way as the Back-key exit.
                setTimeScale(0);
                PayCenter.pay(Product.REVIVE, delegate(PayResult pr, Product pid) {
                    if(pr == PayResult.OK)
                    {
                        Debug.Log("fu huo");
                        HeroDamaged = true;
                        playerHp = playerMaxHp;
                        PlayerHpImg.GetComponent<Image>().DOFillAmount(1f, 2f).SetUpdate(true);
                        heroGO.playerImmune();
                        setTimeScale(1);
                    }
                    else 
                    {
                        HeroDamaged = false;
                        Game.addScore2Rank(battleScoreInt);
                        Game.goLevel = 1;
                        setTimeScale(1);
                        changeScene("RoleScene");
                    }

                }, "确认要复活吗?", true);
            }

            return true;

        });

        // Each crossing adds 1 to the score, each blast adds 3, and a boss kill adds 100. The
        // Blasted text shows the counter after its increment.
        guiActions.Add("Crossed", delegate (object obj) {
            crossedCount += 1;
            Crossed.text = crossedCount.ToString();
            battleScoreInt += 1;
            battleScore.text = battleScoreInt.ToString();
            return true;
        });

        guiActions.Add("Blasted", delegate (object obj) {
            battleScoreInt += 3;
            battleScore.text = battleScoreInt.ToString();
            Blasted.text = Convert.ToString(blastedScore += 1);
            return true;
        });

        guiActions.Add("BossDied", delegate (object scoreObj) {
            battleScoreInt += 100;
            battleScore.text = battleScoreInt.ToString();
            return true;
        });

        guiActions.Add("Skill", delegate (object obj) {
            return true;
        });
    }

    bool bossStop;
    DateTime createBossStop;
    public Sprite[] bg, ground;
    public Image bgSp, heroName;
    public Image[] gSp;
    public Sprite bossSp,bossGsp;
    public Sprite[] babyNameImgs, heroNameImgs;


    /// <summary>
    /// WaitForSeconds counts scaled time, so a pause stretches the 2-second delay.
    /// </summary>
    public void delayNext()
    {
        StartCoroutine(nextCheckPoint(2f));
    }


    /// <summary>
    /// Art is taken from the current goLevel before it advances, and the advance wraps at
    /// bg.Length. With four backgrounds the sequence from 1 is 2, 3, 0, 1, and cycleRate doubles on
    /// the step that lands on 1. Spawning restarts after 5 seconds, the horse bonus is cleared, and
    /// the gift panel opens paused if Game.checkPointSelectDefault is set.
    /// </summary>
    public IEnumerator nextCheckPoint(float delay =0f)
    {
        yield return new WaitForSeconds(delay);
        bgSp.sprite = bg[Game.goLevel];
        for (int i = 0; i < gSp.Length; i++)
        {
            gSp[i].sprite = ground[Game.goLevel];
        }
        createdCount = 0;
        checkPointImg.sprite = checkPoints[Game.goLevel];
        checkPoint.SetActive(true);
        Game.goLevel = (Game.goLevel += 1) % bg.Length;
        if(Game.goLevel == 1)
        {
            cycleRate *= 2;
        }
        cloud.SetActive(true);
        Invoke("disableCheckPoint", 4f);
        CancelInvoke("createRoadBlock");
        InvokeRepeating("createRoadBlock", 5f, rbInterval * Screen.width / 1280f);
        Game.Horse = 0;
        powerIncr = 2;
        horseCtrl.checkActive();
        if (Game.checkPointSelectDefault)
        {
            setTimeScale(0);
            giftPanel.SetActive(true);
        }
    }


    // 回到节点地图
    public void resetGround()
    {
        bgSp.sprite = bg[Game.goLevel - 1];
        createdCount = 0;
        for (int i = 0; i < gSp.Length; i++)
        {
            gSp[i].sprite = ground[Game.goLevel - 1];
        }
    }

    /// <summary>
    /// Resetting createdCount here means boss counting starts fresh after each boss spawn.
    /// </summary>
    public void setBossGround()
    {
        bgSp.sprite = bossSp;
        createdCount = 0;
        for (int i = 0; i < gSp.Length; i++)
        {
            gSp[i].sprite = bossGsp;
        }
    }

    /// <summary>
    /// Toggles between paused and running, so any nonzero scale becomes 0; forceStart overrides the
    /// toggle with 1.
    /// </summary>
    void Resume(bool forceStart = false)
    {
        Debug.Log("do game resume");
        Time.timeScale = Time.timeScale == 0 ? 1 : 0;
        if (forceStart)
        {
            Time.timeScale = 1f;
        }
    }

    void setTimeScale(int scale = 0)
    {
        Time.timeScale = scale;
    }

    /// <summary>
    /// With −1, a current hero below status 2 is offered its next tier, and play resumes whether or
    /// not the purchase succeeds. Otherwise the mecha panel is toggled, pausing while it is open.
    /// With a panel index, the target hero id comes from changeMechaConf. If its status is below 2,
    /// one tier is bought and the method recurses, so a status-0 hero needs two purchases before
    /// the switch.
    /// </summary>
    void ReChangeRole(int index)
    {
        if (index == -1)
        {
            setTimeScale(0);
            int HeroPayStatus = Game.GetHeroPaymentById(Game.heroIndex);
            if (HeroPayStatus < 2)
            {
                Product product = ProductConfig.getProductByHeroId(Game.heroIndex, HeroPayStatus);
                PayCenter.pay(product, delegate(PayResult pr, Product productID) {
                    if (pr == PayResult.OK)
                    {
                        Game.setHeroPayment(Game.heroIndex, HeroPayStatus + 1);
                        Destroy(hero);
                        initHero(Game.heroIndex);
                        heroGO.setGravity(heroGravity, bulletInterval);
                        playerHp = playerMaxHp;
                        PlayerHpImg.GetComponent<Image>().DOFillAmount(1f, 2f);
                    }
                        setTimeScale(1);
                },"确认购买{0}吗?",Game.paySwitch);
            }
            else { 
                mechaPanel.SetActive(!mechaPanel.activeSelf);
                setTimeScale(mechaPanel.activeSelf?0:1);
            }
        }
        else
        {
            mechaPanel.SetActive(false);
            int heroIndex = Convert.ToInt32(changeMechaConf[index]["heroIndex"].ToString());
            int HeroPayStatus = Game.GetHeroPaymentById(heroIndex);
            if (HeroPayStatus < 2)
            {
                Product product = ProductConfig.getProductByHeroId(heroIndex, HeroPayStatus);
                PayCenter.pay(product, delegate (PayResult pr, Product productID) {
                    if (pr == PayResult.OK)
                    {
                        Game.setHeroPayment(heroIndex, HeroPayStatus + 1);
                        ReChangeRole(index);
                    }
                    else
                    {
                        setTimeScale(1);
                    }
                }, "确认购买{0}吗?", Game.paySwitch);
            }
            else
            {
                Destroy(hero);
                Game.heroIndex = heroIndex;
                initHero(Game.heroIndex);
                setTimeScale(1);
                heroGO.setGravity(heroGravity, bulletInterval);    
            }
            
        }

    }
    int battleScoreInt =0;
    int giftSelectDefault;
    public Text battleScore;
    public GameObject giftPanel;
    /// <summary>
    /// Status 2 or above spawns the mecha prefab chosen by the config's mecha index and sets max
    /// HP. Status 1 spawns the small form and keeps the previous max HP. Status 0 returns to
    /// RoleScene without assigning hero or heroGO. The hero's skill list must not be longer than
    /// Skills.
    /// </summary>
    private void initHero(int heroIndex = 0)
    {
        int mechaIndex = Convert.ToInt32(Game.heroesConfig[heroIndex]["mecha"].ToString());
        int HeroPayStatus = Game.GetHeroPaymentById(heroIndex);
        if (HeroPayStatus >= 2)
        {
            playerMaxHp = Game.getHp(heroIndex);
            hero = Instantiate(heroes[mechaIndex], heroTrans.transform.localPosition, Quaternion.identity) as GameObject;
            heroName.sprite = heroNameImgs[heroIndex];
            lvText.text = Convert.ToString(HeroPayStatus - 1);
        }
        else if(HeroPayStatus == 1)
        {
            hero = Instantiate(heroBoys[heroIndex], heroTrans.transform.localPosition, Quaternion.identity) as GameObject;
            heroName.sprite = babyNameImgs[heroIndex];
            lvText.text = Convert.ToString(HeroPayStatus - 1);
        }
        else
        {
            setTimeScale(1);
            changeScene("RoleScene");
            return;
        }
        // Instantiate places the hero by position first, so after parenting it is re-zeroed in
        // local space.
        hero.transform.SetParent(heroTrans.transform);
        hero.transform.localScale = Vector3.one;
        hero.transform.localPosition = Vector3.zero;
        hero.SetActive(true);
        heroGO = hero.GetComponent<HeroController>();
        heroGO.setBulletTrans(bulletTrans);
        heroGO.setBullet(heroesBullet[heroIndex]);
        for(int i = 0; i< Game.heroesConfig[heroIndex]["skills"].Count; i++)
        {
            Skills[i].GetComponentInChildren<Text>().text = Game.heroesConfig[heroIndex]["skills"][i]["name"].ToString();
        }
        powerIcons[0].overrideSprite = skill1List[heroIndex];
        powerIcons[1].overrideSprite = skill2List[heroIndex];
        powerIcons[2].overrideSprite = skill3List[heroIndex];
        heroGO.setIsBaby(HeroPayStatus < 2);
        avatar.sprite = HeroPayStatus < 2 ? babyAvatars[heroIndex] : heroAvatars[heroIndex];
        Game.updateRealSpeed(Game.heroIndex);
        Game.getRealDamage(Game.heroIndex);
        Game.damage = Game.getDamage(heroIndex);
    }
    /// <summary>
    /// Entries 0 to 6 map directly to changeMechaConf indices via ReChangeRole. Exiting calls
    /// ReChangeRole(−1), which closes the open panel and resumes.
    /// </summary>
    private void initNav()
    {
        nav = mechaPanel.GetComponent<Navigator>();
        nav.initDelegates(7);
        for (int i = 0; i < 7; i++)
        {
            // A for loop shares one variable across iterations, so each delegate needs its own
            // copy of the index.
            int index = i;
            nav.setNavigatorHover(i, delegate() {
                Debug.Log("hover index: "+ index);
            });
            nav.setNavigatorActive(i, delegate () {
                ReChangeRole(index);
            });
        }
        nav.exitAction = delegate () {
            ReChangeRole(-1);
        };
    }

    /// <summary>
    /// Two choices, with the cursor defaulting to 0 when paySwitch is on and 1 otherwise. Either
    /// choice closes the panel and resets the cursor. Choice 0 buys a boost that raises the status
    /// by 3, capped at LevelMax + 1; for example, status 4 with LevelMax 5 gives min(7, 6) = 6. The
    /// hero is rebuilt and powerIncr becomes 3. Choice 1 just resumes.
    /// </summary>
    private void initGiftNav()
    {
        giftNav = giftPanel.GetComponent<Navigator>();
        giftNav.initDelegates(2);
        giftSelectDefault = Game.paySwitch ? 0 : 1;
        giftNav.defaultCursor = giftSelectDefault;
        giftNav.switchSub(giftSelectDefault, true);
        for (int i = 0; i < 2; i++)
        {
            int index = i;
            giftNav.setNavigatorHover(i, delegate () {
                // 无效果, 单纯移动光标
            });
            giftNav.setNavigatorActive(i, delegate () {
                giftPanel.SetActive(false);
                giftNav.defaultCursor = giftSelectDefault;
                giftNav.switchSub(giftSelectDefault, true);
                if (index == 0)
                {
                    PayCenter.noPanelPay(Product.CHECKPOINT_POWER_INCR, delegate (PayResult pr, Product productID)
                    {
                        if (pr == PayResult.OK)
                        {
                            int HeroPayStatus = Game.GetHeroPaymentById(Game.heroIndex);
                            Game.setHeroPayment(Game.heroIndex, Mathf.Min(HeroPayStatus + 3, Game.LevelMax + 1));
                            Destroy(hero);
                            initHero(Game.heroIndex);
                            heroGO.setGravity(heroGravity, bulletInterval);
                            playerHp = playerMaxHp;
                            PlayerHpImg.GetComponent<Image>().DOFillAmount(1f, 2f);
                            // Game.Horse is set only for the duration of checkActive, then
                            // cleared, so gameStart does not apply the bonus again.
                            Game.Horse = 1;
                            powerIncr = 3;
                            horseCtrl.checkActive();
                            Game.Horse = 0;
                            setTimeScale(1);
                        }
                        setTimeScale(1);

                    }
                    );
                }
                else
                {
                    setTimeScale(1);
                }
            });
        }
        giftNav.exitAction = delegate () {
            giftPanel.SetActive(false);
            setTimeScale(1);
        };
    }


    /// <summary>
    /// Hides the checkpoint banner and the cloud together; it is scheduled after starts and
    /// checkpoints.
    /// </summary>
    void disableCheckPoint()
    {
        checkPoint.SetActive(false);
        cloud.SetActive(false);
    }

    /// <summary>
    /// The expected status is 1 for goLevel 2 or below and 2·goLevel − 4 above that; for example,
    /// goLevel 3 expects 2 and goLevel 5 expects 6. Only an exact match returns true.
    /// </summary>
    bool checkHeroLv()
    {
        int rate = Game.goLevel <= 2 ? 1 : 2 * Game.goLevel - 4;
        int levelRate = Game.GetHeroPaymentById(Game.heroIndex);
        return rate == levelRate;
    }


    /// <summary>
    /// Removes every obstacle and any boss, since both are parented to this holder. Destroy is
    /// deferred to the end of the frame, so the children can be iterated while they are destroyed.
    /// </summary>
    public void destroyAllRoadBlock()
    {
        foreach (Transform transform in roadBlockHolder.transform)
        {
            Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// Start overwrites this label for certain publish channels.
    /// </summary>
    public Text checkPointGiftText;
}
