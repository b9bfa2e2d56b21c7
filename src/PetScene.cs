/*
 * Offers the horse before a run. The action navigator either buys it through PayCenter or skips
 * straight to GameScene, and Escape goes back to whichever setup scene still applies. A successful
 * purchase sets Game.Horse to 1, hides the buttons, locks the scene and changes scene after 1.8
 * seconds. Update gives dialogs first claim on keys, then whichever navigator is active.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PetScene : BaseScene
{
    public Navigator navigator;
    public Navigator actionNavigator;
    public Transform door;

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
        initNavigator();
    }

    void initNavigator()
    {
        actionNavigator.initDelegates(2);
        actionNavigator.setNavigatorActive(0, () => // 召唤马儿
        {
            // 购买马儿
            PayCenter.pay(Product.BUY_HORSE, (result, productID) =>
            {
                onBought(result == PayResult.OK, productID);
            }, "确认召唤马儿吗", Game.paySwitch);
        });

        actionNavigator.setNavigatorActive(1, () => // 放马儿归山
        {
            goNextScene();
        });

        actionNavigator.exitAction = () =>
        {
            changeScene(prevScene());
        };

        // Game.paySwitch holds horseSelectDefault only while the starting cursor is chosen and is
        // then restored. True starts on buy (0), false on skip (1).
        var payBak = Game.paySwitch;
        Game.paySwitch = Game.horseSelectDefault;
        var defaultCursor = Game.paySwitch ? 0 : 1;
        actionNavigator.defaultCursor = defaultCursor; // 默认光标位置
        actionNavigator.switchSub(defaultCursor);
        Game.paySwitch = payBak;
    }

    /// <summary>
    /// A failed purchase only shows a tip and leaves the buttons usable for another try.
    /// </summary>
    void onBought(bool success, Product productID)
    {
        string productName = ProductConfig.getProductName(productID);
        // 提示信息
        if (success)
        {
            DialogGlobal.dialogTips(productName + "召唤成功！");
        }
        else
        {
            DialogGlobal.dialogTips(productName + "召唤失败！");
        }
        // 购买状态设置
        if (success)
        {
            switch (productID)
            {
                case Product.BUY_HORSE:
                    Game.Horse = 1;
                    break;
            }
            actionNavigator.singleSelect.hideAll();
            isLock = true;
            // Invoke looks the method up by its string name, so it must stay named goNextScene.
            Invoke("goNextScene", 1.8F);
        }
    }

    void goNextScene()
    {
        changeScene(nextScene());
    }

    string nextScene()
    {
        return "GameScene";
    }

    /// <summary>
    /// Walks the setup order backwards: BabyScene while babies remain, EquipScene while the hero's
    /// level is at or below Game.LevelMax, and otherwise RoleScene.
    /// </summary>
    string prevScene()
    {
        if (!BabyUtil.isAllBought)
            return "BabyScene";
        var level = Game.GetHeroPaymentById(Game.heroIndex);
        if (level <= Game.LevelMax)
            return "EquipScene";
        return "RoleScene";
    }

    /// <summary>
    /// Same 8-cell ring as the other scenes: left and right wrap through 0 to 7, and up and down
    /// jump four cells.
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
        if (DialogGlobal.handleKey())
        {

        }
        else if (navigator != null && navigator.isActive)
        {
            navigator.navigate();
        }
        else if (actionNavigator != null && actionNavigator.isActive)
        {
            actionNavigator.navigate();
        }
    }
}
