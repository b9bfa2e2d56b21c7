/*
 * Lets the player pick one of eight heroes. Hovering a slot stores it in Game.heroIndex, redraws
 * the stat bars and switches the preview animation. Activating a slot either buys the unlock or
 * moves on. The per-hero payment level decides which: 0 means locked, 1 up to Game.LevelMax goes
 * to EquipScene, and anything higher continues to babies, pet or game. onBuyHero stores level 1
 * and unlocks the slot's visuals after a successful purchase.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoleScene : BaseScene
{
    public Navigator navigator;
    public RoleUtil roleUtil;
    public Transform door;
    public Text atkText;
    public Text speedText;
    public Text hpText;
    public Image atkNow;
    public Image atkNext;
    public Image speedNow;
    public Image speedNext;
    public Image hpNow;
    public Image hpNext;
    /// <summary>
    /// Bar divisors per stat, in attack, speed, HP order.
    /// </summary>
    float[] slotMax = new float[] { 100f, 100f, 100f };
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
        DialogGlobal.setCanvas(transform);
        door.gameObject.SetActive(true);
        // Set before initNavigator, so the cursor opens on the last chosen hero.
        navigator.defaultCursor = Game.heroIndex;
        initNavigator();
    }

    void initNavigator()
    {
        navigator.initDelegates(8);
        for (var i = 0; i < 8; i++)
        {
            // Per-iteration copy: a C# for-loop variable is shared, so without it every lambda
            // would see 8 after the loop.
            var index = i;
            navigator.setNavigatorHover(i, () =>
            {
                Game.heroIndex = index;
                int level = Game.GetHeroPaymentById(index);
                updateEquip(level);
                roleUtil.stopAllAnimate();
                roleUtil.startAnimate(index);
            });

            navigator.setNavigatorActive(i, () =>
            {
                Game.heroIndex = index;
                int level = Game.GetHeroPaymentById(index);
                if (level > 0)
                {
                    if (level > Game.LevelMax)
                        goNextScene();
                    else
                        changeScene("EquipScene");
                }
                else
                {
                    // For a locked hero the product is the enum value 7 plus the slot index, so
                    // slot 2 buys value 9.
                    var product = (Product)(7 + index);
                    PayCenter.pay(product, (result, productID) =>
                    {
                        onBuyHero(result == PayResult.OK, productID);
                    }, "确认解锁{0}吗", Game.paySwitch);
                }
            });
        }

        navigator.exitAction = () =>
        {
            changeScene("MainScene");
        };

        initKeyMap();
        navigator.switchSub(Game.heroIndex, true);
    }

    /// <summary>
    /// The first bar uses the level 1 value and the second uses the hero's current level, and the
    /// text shows the current value. At level 3, an attack of 20 at level 1 and 30 at level 3 gives
    /// bars of 0.2 and 0.3 and the text 30.
    /// </summary>
    void updateATK(int level)
    {
        var hero = Game.heroIndex;
        if (level == 1)
            level = 1;
        var rightNow = Game.getDamage(hero, 1);
        var rightNext = Game.getDamage(hero, level);
        atkText.text = rightNext.ToString();
        atkNow.fillAmount = (rightNow) / slotMax[0];
        atkNext.fillAmount = (rightNext) / slotMax[0];
    }

    /// <summary>
    /// Same base-versus-current scheme, for speed.
    /// </summary>
    void updateSpeed(int level)
    {
        var hero = Game.heroIndex;
        if (level == 1)
            level = 1;
        var rightNow = Game.getSpeed(hero, 1);
        var rightNext = Game.getSpeed(hero, level);
        speedText.text = rightNext.ToString();
        speedNow.fillAmount = (rightNow) / slotMax[1];
        speedNext.fillAmount = (rightNext) / slotMax[1];
    }

    /// <summary>
    /// Same base-versus-current scheme, for HP.
    /// </summary>
    void updateHP(int level)
    {
        var hero = Game.heroIndex;
        if (level == 1)
            level = 1;
        var rightNow = Game.getHp(hero, 1);
        var rightNext = Game.getHp(hero, level);
        hpText.text = rightNext.ToString();
        hpNow.fillAmount = (rightNow) / slotMax[2];
        hpNext.fillAmount = (rightNext) / slotMax[2];
    }

    void updateEquip(int level)
    {
        updateATK(level);
        updateSpeed(level);
        updateHP(level);
    }

    /// <summary>
    /// A successful purchase sets the bought hero's level to 1 and unlocks its slot in roleUtil; a
    /// failure only shows a tip.
    /// </summary>
    void onBuyHero(bool success, Product productID)
    {
        string productName = ProductConfig.getProductName(productID);
        // 提示信息
        if (success)
        {
            DialogGlobal.dialogTips(productName + "解锁成功！");
        }
        else
        {
            DialogGlobal.dialogTips(productName + "解锁失败！");
        }
        // 购买状态设置
        if (success)
        {
            switch (productID)
            {
                case Product.BUY_HERO0:
                    Game.setHeroPayment(0, 1);
                    roleUtil.unlock(0);
                    break;
                case Product.BUY_HERO1:
                    Game.setHeroPayment(1, 1);
                    roleUtil.unlock(1);
                    break;
                case Product.BUY_HERO2:
                    Game.setHeroPayment(2, 1);
                    roleUtil.unlock(2);
                    break;
                case Product.BUY_HERO3:
                    Game.setHeroPayment(3, 1);
                    roleUtil.unlock(3);
                    break;
                case Product.BUY_HERO4:
                    Game.setHeroPayment(4, 1);
                    roleUtil.unlock(4);
                    break;
                case Product.BUY_HERO5:
                    Game.setHeroPayment(5, 1);
                    roleUtil.unlock(5);
                    break;
                case Product.BUY_HERO6:
                    Game.setHeroPayment(6, 1);
                    roleUtil.unlock(6);
                    break;
                case Product.BUY_HERO7:
                    Game.setHeroPayment(7, 1);
                    roleUtil.unlock(7);
                    break;
            }
        }
    }

    void goNextScene()
    {
        changeScene(nextScene());
    }

    /// <summary>
    /// Level 1 or below still goes to equipment; beyond that the order is babies, then the horse,
    /// then the game.
    /// </summary>
    string nextScene()
    {
        int level = Game.GetHeroPaymentById(Game.heroIndex);
        if (level <= 1)
            return "EquipScene";
        if (!BabyUtil.isAllBought)
            return "BabyScene";
        if (Game.Horse == 0)
            return "PetScene";
        return "GameScene";
    }

    /// <summary>
    /// Left and right cycle 0 to 7 with wraparound; up and down pair each cell with the one four
    /// away, such as 1 and 5.
    /// </summary>
    void initKeyMap()
    {
        System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
        System.Collections.Hashtable h = new System.Collections.Hashtable();
        h["right"] = "1";
        h["down"] = "4";
        h["up"] = "4";
        h["left"] = "7";
        hashtable["0"] = h;

        h = new System.Collections.Hashtable();
        h["left"] = "0";
        h["right"] = "2";
        h["up"] = "5";
        h["down"] = "5";
        hashtable["1"] = h;

        h = new System.Collections.Hashtable();
        h["left"] = "1";
        h["right"] = "3";
        h["down"] = "6";
        h["up"] = "6";
        hashtable["2"] = h;

        h = new System.Collections.Hashtable();
        h["left"] = "2";
        h["right"] = "4";
        h["up"] = "7";
        h["down"] = "7";
        hashtable["3"] = h;

        h = new System.Collections.Hashtable();
        h["left"] = "3";
        h["right"] = "5";
        h["up"] = "0";
        h["down"] = "0";
        hashtable["4"] = h;

        h = new System.Collections.Hashtable();
        h["up"] = "1";
        h["down"] = "1";
        h["left"] = "4";
        h["right"] = "6";
        hashtable["5"] = h;

        h = new System.Collections.Hashtable();
        h["left"] = "5";
        h["right"] = "7";
        h["up"] = "2";
        h["down"] = "2";
        hashtable["6"] = h;

        h = new System.Collections.Hashtable();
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
        // The hero list only navigates when handleKey reports that no dialog took the key.
        if (DialogGlobal.handleKey())
        {
        }
        else if (navigator != null)
        {
            navigator.navigate();
        }
    }
}
