/*
 * Shows and upgrades the selected hero's stats before play. Awake reads the hero's payment level
 * from Game, fills the attack, speed and HP bars and texts, and sets which purchase buttons are
 * usable. The action navigator sends choices into PayCenter purchases, and their callback,
 * onUpdateHero, writes the new level back through Game.setHeroPayment and redraws the screen.
 * Game.heroIndex and the per-hero payment level are the shared state. A level above Game.LevelMax
 * ends the upgrade path and moves on to the baby, pet or game scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EquipScene : BaseScene
{
    public Navigator navigator;
    public Navigator actionNavigator;
    public Transform door;
    public Text levelText;
    public Text atkText;
    public Text speedText;
    public Text hpText;
    public Image atkNow;
    public Image atkNext;
    public Image speedNow;
    public Image speedNext;
    public Image hpNow;
    public Image hpNext;
    public Transform updateAnimate;
    /// <summary>
    /// Divisor for each bar's fill, in attack, speed, HP order, so a stat of 50 fills half its bar.
    /// </summary>
    float[] slotMax = new float[] { 100f, 100f, 100f };
    /// <summary>
    /// Copied from Game.LevelMax when the scene object is created; the preview level is capped at
    /// one past it.
    /// </summary>
    int levelMax = Game.LevelMax;

    void Awake()
    {
        init();
    }

    void Start()
    {
        AudioManager.getInstance().playCurSceneMusic();
    }

    void init()
    {
        // Dialogs are parented to this scene's canvas before anything can open one.
        DialogGlobal.setCanvas(transform);

        door.gameObject.SetActive(true);
        // Set before initNavigator, so the hero list opens on the hero chosen in the previous
        // scene.
        navigator.defaultCursor = Game.heroIndex;
        initNavigator();
        // Payment level of the current hero: 1 after unlocking, then raised by the purchases
        // handled in onUpdateHero.
        int level = Game.GetHeroPaymentById(Game.heroIndex);
        updateEquip(level);
        updateActionButton();

        for (int i = 0; i < 10; i++)
        {
        }
    }

    /// <summary>
    /// Shows the evolve button (slot 0) once the level is above 1, and the unlock button (slot 1)
    /// otherwise. The hidden slot is banned in the key map so the cursor cannot rest on it.
    /// </summary>
    void updateActionButton()
    {
        int level = Game.GetHeroPaymentById(Game.heroIndex);
        if (level > 1)
        {
            actionNavigator.keyMap.deBan(0);
            actionNavigator.keyMap.ban(1);
            actionNavigator.singleSelect.list[0].gameObject.SetActive(true);
            actionNavigator.singleSelect.list[1].gameObject.SetActive(false);
            // A right step and then a left step move the cursor through Navigator with the new
            // bans applied, which refreshes the highlight after the swap.
            actionNavigator.navigate(KeyCode.RightArrow);
            actionNavigator.navigate(KeyCode.LeftArrow);
        }
        else
        {
            actionNavigator.keyMap.deBan(1);
            actionNavigator.keyMap.ban(0);
            actionNavigator.singleSelect.list[0].gameObject.SetActive(false);
            actionNavigator.singleSelect.list[1].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Wires three action slots: 0 buys an upgrade, 1 buys the unlock or, from level 2 on, an
    /// upgrade, and 2 continues without buying.
    /// </summary>
    void initNavigator()
    {
        navigator.initDelegates(8);
        navigator.switchSub(Game.heroIndex);

        // Read once here and captured by the slot 1 handler, so purchases made in this scene do
        // not change which product slot 1 buys until initNavigator runs again.
        int level = Game.GetHeroPaymentById(Game.heroIndex);

        actionNavigator.initDelegates(3);
        actionNavigator.setNavigatorActive(0, () => // 去进化
        {
            var product = Product.UPDATE_MECHA;
            PayCenter.pay(product, (result, productID) =>
            {
                onUpdateHero(result == PayResult.OK, productID);
            }, "确认购买{0}吗?", Game.paySwitch);
        });

        actionNavigator.setNavigatorActive(1, () => // 去解锁
        {
            var product = (Product)(15 + Game.heroIndex);
            // Below level 2 the product is the enum value 15 plus the hero index, so hero 3 buys
            // value 18.
            if (level < 2)
            {
                PayCenter.pay(product, (result, productID) =>
                {
                    onUpdateHero(result == PayResult.OK, productID);
                }, "确认购买{0}吗?", Game.paySwitch);
            }
            else
            {
                product = Product.UPDATE_MECHA;
                PayCenter.pay(product, (result, productID) =>
                {
                    onUpdateHero(result == PayResult.OK, productID);
                }, "确认购买{0}吗?", Game.paySwitch);
            }
        });

        actionNavigator.setNavigatorActive(2, () => // 已解锁
        {
            goNextScene();
        });

        actionNavigator.exitAction = () =>
        {
            changeScene("RoleScene");
        };

        bool flag = false;
        if (level > 1)
            flag = true;
        // Game.paySwitch is swapped to equipSelectDefault only around the cursor setup and
        // restored right after. Anything read during switchSub sees the default, while later
        // PayCenter calls get the real switch.
        var payBak = Game.paySwitch;
        Game.paySwitch = Game.equipSelectDefault;
        // With the default on, level 2 or above starts on evolve (0) and level 1 on unlock (1).
        // With the default off the cursor starts on continue (2).
        var defaultCursor = Game.paySwitch ? (flag ? 0 : 1) : 2;
        actionNavigator.defaultCursor = defaultCursor; // 默认光标位置
        actionNavigator.switchSub(defaultCursor);
        Game.paySwitch = payBak;
    }

    /// <summary>
    /// Handles a purchase result. It shows a tip and, on success, records the new level, redraws
    /// the bars and buttons, and leaves the scene once the level passes Game.LevelMax.
    /// </summary>
    void onUpdateHero(bool success, Product productID)
    {
        string productName = ProductConfig.getProductName(productID);
        // 提示信息
        if (success)
        {
            if (productID == Product.UPDATE_MECHA)
            {
                // Turning the object off and back on re-activates it, so its upgrade effect starts
                // again even if it was already showing.
                updateAnimate.gameObject.SetActive(false);
                updateAnimate.gameObject.SetActive(true);
                AudioManager.getInstance().playSound("升级成功");
            }
            else
            {
                DialogGlobal.dialogTips(productName + "购买成功！");
                AudioManager.getInstance().playSound("果宝机甲归位");
            }
        }
        else
        {
            DialogGlobal.dialogTips(productName + "购买失败！");
        }
        // 购买状态设置
        var heroIndex = Game.heroIndex;
        if (success)
        {
            // An unlock product sets its own hero's level to 2, whichever hero is selected. An
            // upgrade raises the selected hero by one, for example from 3 to 4.
            switch (productID)
            {
                case Product.UPDATE_HERO0:
                    Game.setHeroPayment(0, 2);
                    break;
                case Product.UPDATE_HERO1:
                    Game.setHeroPayment(1, 2);
                    break;
                case Product.UPDATE_HERO2:
                    Game.setHeroPayment(2, 2);
                    break;
                case Product.UPDATE_HERO3:
                    Game.setHeroPayment(3, 2);
                    break;
                case Product.UPDATE_HERO4:
                    Game.setHeroPayment(4, 2);
                    break;
                case Product.UPDATE_HERO5:
                    Game.setHeroPayment(5, 2);
                    break;
                case Product.UPDATE_HERO6:
                    Game.setHeroPayment(6, 2);
                    break;
                case Product.UPDATE_HERO7:
                    Game.setHeroPayment(7, 2);
                    break;
                case Product.UPDATE_MECHA:
                    var level = Game.GetHeroPaymentById(heroIndex);
                    Game.setHeroPayment(heroIndex, level + 1);
                    break;
            }
            var payment = Game.GetHeroPaymentById(heroIndex);
            updateEquip(payment);
            updateActionButton();
            // Past the cap the buttons are hidden and isLock is set. Invoke finds goNextScene by
            // its name string, so renaming that method breaks this call without a compile error.
            if (payment > Game.LevelMax)
            {
                actionNavigator.singleSelect.hideAll();
                isLock = true;
                Invoke("goNextScene", 2f);
            }
        }
    }

    /// <summary>
    /// Shows the attack value at level and a preview at the next level, capped at levelMax + 1. At
    /// the cap both values are equal, the difference is 0 and no colored '+' suffix is added.
    /// Example: attack 20 now and 25 next gives the text '20 + 5' and bars at 0.20 and 0.25.
    /// </summary>
    void updateATK(int level)
    {
        var hero = Game.heroIndex;
        var nextLevel = level + 1;
        if (level == 1)
        {
            nextLevel = 2;
            level = 1;
        }
        if (nextLevel > levelMax + 1)
            nextLevel = levelMax + 1;
        var rightNow = Game.getDamage(hero, level);
        var rightNext = Game.getDamage(hero, nextLevel);
        atkText.text = rightNow.ToString() + ((rightNext - rightNow > 0) ? ("<color=\"#00A4FFFF\"> + " + (rightNext - rightNow) + "</color>") : string.Empty);
        atkNow.fillAmount = (rightNow) / slotMax[0];
        atkNext.fillAmount = (rightNext) / slotMax[0];
    }

    /// <summary>
    /// Same now-and-next scheme as updateATK, for speed against slotMax[1].
    /// </summary>
    void updateSpeed(int level)
    {
        var hero = Game.heroIndex;
        var nextLevel = level + 1;
        if (level == 1)
        {
            nextLevel = 2;
            level = 1;
        }
        if (nextLevel > levelMax + 1)
            nextLevel = levelMax + 1;
        var rightNow = Game.getSpeed(hero, level);
        var rightNext = Game.getSpeed(hero, nextLevel);
        speedText.text = rightNow.ToString() + ((rightNext - rightNow > 0) ? ("<color=\"#00A4FFFF\"> + " + (rightNext - rightNow) + "</color>") : string.Empty);
        speedNow.fillAmount = (rightNow) / slotMax[1];
        speedNext.fillAmount = (rightNext) / slotMax[1];
    }

    /// <summary>
    /// Same now-and-next scheme, for HP against slotMax[2].
    /// </summary>
    void updateHP(int level)
    {
        var hero = Game.heroIndex;
        var nextLevel = level + 1;
        if (level == 1)
        {
            nextLevel = 2;
            level = 1;
        }
        if (nextLevel > levelMax + 1)
            nextLevel = levelMax + 1;
        var rightNow = Game.getHp(hero, level);
        var rightNext = Game.getHp(hero, nextLevel);
        hpText.text = rightNow.ToString() + ((rightNext - rightNow > 0) ? ("<color=\"#00A4FFFF\"> + " + (rightNext - rightNow) + "</color>") : string.Empty);
        hpNow.fillAmount = (rightNow) / slotMax[2];
        hpNext.fillAmount = (rightNext) / slotMax[2];
    }

    /// <summary>
    /// Redraws all three stats, then displays level - 1, except that level 1 also displays 1.
    /// Levels 1, 2 and 3 therefore show 1, 1 and 2.
    /// </summary>
    void updateEquip(int level)
    {
        updateATK(level);
        updateSpeed(level);
        updateHP(level);
        levelText.text = (level - 1).ToString();
        if (level == 1)
            levelText.text = "1";
    }

    void goNextScene()
    {
        changeScene(nextScene());
    }

    /// <summary>
    /// Remaining setup in order: babies until all are bought, then the horse while Game.Horse is 0,
    /// then the game itself.
    /// </summary>
    string nextScene()
    {
        if (!BabyUtil.isAllBought)
            return "BabyScene";
        if (Game.Horse == 0)
            return "PetScene";
        return "GameScene";
    }

    /// <summary>
    /// Builds an 8-cell key map. Left and right step through 0 to 7 and wrap around, while up and
    /// down both jump to the cell four away, such as 2 to 6 and 6 to 2.
    /// </summary>
    void initKeyMap()
    {
        Hashtable hashtable = new Hashtable();
        Hashtable h = new Hashtable();
        h["right"] = "1";
        h["down"] = "4";
        h["up"] = "4";
        h["left"] = "7";
        hashtable["0"] = h;

        h = new Hashtable();
        h["left"] = "0";
        h["right"] = "2";
        h["up"] = "5";
        h["down"] = "5";
        hashtable["1"] = h;

        h = new Hashtable();
        h["left"] = "1";
        h["right"] = "3";
        h["down"] = "6";
        h["up"] = "6";
        hashtable["2"] = h;

        h = new Hashtable();
        h["left"] = "2";
        h["right"] = "4";
        h["up"] = "7";
        h["down"] = "7";
        hashtable["3"] = h;

        h = new Hashtable();
        h["left"] = "3";
        h["right"] = "5";
        h["up"] = "0";
        h["down"] = "0";
        hashtable["4"] = h;

        h = new Hashtable();
        h["up"] = "1";
        h["down"] = "1";
        h["left"] = "4";
        h["right"] = "6";
        hashtable["5"] = h;

        h = new Hashtable();
        h["left"] = "5";
        h["right"] = "7";
        h["up"] = "2";
        h["down"] = "2";
        hashtable["6"] = h;

        h = new Hashtable();
        h["left"] = "6";
        h["right"] = "0";
        h["up"] = "3";
        h["down"] = "3";
        hashtable["7"] = h;

        KeyMap km = new KeyMap(hashtable);
        navigator.setKeyMap(km);
    }

    void Update()
    {
        // When a dialog handles the key, the action navigator does not also react to it that
        // frame.
        if (DialogGlobal.handleKey())
        {
        }
        else if (actionNavigator != null)
        {
            actionNavigator.navigate();
        }
    }
}
