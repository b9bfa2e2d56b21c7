/*
 * Runs the title screen. Awake wires the main menu, collapses the activity panel and initializes
 * audio, and Start fills the high-score table from Game.getRank. Update sends keys to an open
 * dialog first, then to the help overlay when it is active, then to the main menu, where key 9
 * opens help instead of navigating. initConfig can replace Game.paySwitch from a channel config
 * request and sets it to false when there is no network.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class MainScene : BaseScene
{
    public Transform naviagteButton1;
    public Transform naviagteButton2;
    public Transform naviagteButton3;
    public Navigator navigator;
    public Navigator activityNavigator;
    public Navigator rankNavigator;
    public Navigator helpNavigator;
    public RectTransform activityPanel;
    public RectTransform activityPanelLeft;
    public RectTransform activityPanelRight;
    public Text topScore;
    public Text[] rankTimes;
    public Text[] rankScores;
    public Transform door;

    void Awake()
    {
        init();
    }

    void Start()
    {
        base.Start();
        AudioManager.getInstance().playCurSceneMusic();
        var lastScene = BaseScene.lastScene;
        if (lastScene.Length > 0)
        {
        }
        AudioManager.getInstance().playSound("果宝机甲归位");

        initRank();
    }

    /// <summary>
    /// Rank 0 goes to topScore. Ranks 1 to 7 go to rankTimes and rankScores at index i - 1, with
    /// '-' and 0 where no rank exists. With three ranks and seven rows, rows 0 and 1 show ranks 1
    /// and 2, and rows 2 to 6 show placeholders.
    /// </summary>
    void initRank()
    {
        var ranks = Game.getRank();
        for (var i = 0; i < 8; i++)
        {
            if (i == 0)
            {
                topScore.text = "0";
                if (ranks.Count > 0)
                    topScore.text = ranks[0].score.ToString();
            }
            else
            {
                // Stops once either array has fewer than i entries, so shorter UI arrays are
                // filled as far as they go.
                if (rankTimes.Length < i)
                    break;
                if (rankScores.Length < i)
                    break;
                var time = rankTimes[i - 1];
                var score = rankScores[i - 1];
                if (ranks.Count > i)
                {
                    time.text = ranks[i].time;
                    score.text = ranks[i].score.ToString();
                }
                else
                {
                    time.text = "-";
                    score.text = "0";
                }
            }
        }
    }

    void init()
    {
        DialogGlobal.setCanvas(transform);
        initNavigator();
        resetActivity();
        door.gameObject.SetActive(true);
        AudioManager.getInstance().init();
    }

    void initConfig()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Game.paySwitch = false;
        }
        else
        {
            // Expects a JSON object with code 0 and a data object. data.pay sets Game.paySwitch
            // and data.mode is only logged. A parse or cast error is logged and leaves the switch
            // as it was.
            HttpGlobal.get(PublishConfig.CONFIG_URL + PublishConfig.CHANNEL, (text) =>
            {
                Debug.Log(text);
                try
                {
                    var data = JsonMapper.ToObject(text);
                    Debug.Log(data);
                    var CODE = "code";
                    var DATA = "data";
                    var PAY = "pay";
                    var MODE = "mode";
                    if (data.Keys.Contains(CODE))
                    {
                        var code = (int)data[CODE];
                        if (code == 0 && data.Keys.Contains(DATA))
                        {
                            var item = data[DATA];

                            // 设置支付开关
                            if (item != null && item.Keys.Contains(PAY))
                            {
                                var pay = (bool)item[PAY];
                                Debug.Log("pay:" + pay);
                                Game.paySwitch = pay;
                            }
                            // 设置模式
                            if (item != null && item.Keys.Contains(MODE))
                            {
                                var mode = (string)item[MODE];
                                Debug.Log("mode:" + mode);
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    Debug.LogError(exp.ToString());
                }
            });
        }
    }

    void initNavigator()
    {
        navigator.exitAction = () =>
        {
            DialogGlobal.dialogConfirm("是否退出游戏？", () =>
            {
                Debug.Log("Quit!");
                Application.Quit();
            });
        };

        activityNavigator.exitAction = () =>
        {
            resetActivity();
        };

        // Four slots are allocated, but only slots 0 and 3 get actions here.
        navigator.initDelegates(4);

        navigator.setNavigatorActive(0, () =>
        {
            changeScene("RoleScene");
        });
        // Sends Escape to the navigator, so this entry reuses exitAction and its quit
        // confirmation.
        navigator.setNavigatorActive(3, () =>
        {
            navigator.navigate(KeyCode.Escape);
        });
    }

    /// <summary>
    /// Restores the activity panel to its collapsed layout: width 100, with the side panels at x =
    /// -80 and x = 80.
    /// </summary>
    void resetActivity()
    {
        resetWidth(activityPanel, 100f);
        resetX(activityPanelLeft, -80f);
        resetX(activityPanelRight, 80f);
    }

    /// <summary>
    /// sizeDelta hands back a struct copy, so the copy is changed and assigned back; assigning .x
    /// on the property directly does not compile.
    /// </summary>
    void resetWidth(RectTransform obj, float width)
    {
        var size = obj.sizeDelta;
        size.x = width;
        obj.sizeDelta = size;
    }

    /// <summary>
    /// Same copy-and-assign pattern, for localPosition.
    /// </summary>
    void resetX(RectTransform obj, float x)
    {
        var position = obj.localPosition;
        position.x = x;
        obj.localPosition = position;
    }

    void bought(bool success = true)
    {
        if (success)
        {
            DialogGlobal.dialogTips(true);
        }
        else
        {
            DialogGlobal.dialogTips(false);
        }
    }

    void Update()
    {
        if (DialogGlobal.handleKey())
        {

        }
        else if (helpNavigator != null && helpNavigator.isActive)
        {
            helpNavigator.navigate();
        }
        else if (navigator != null)
        {
            // Opens the help overlay; from the next frame, Update routes keys to helpNavigator for
            // as long as it stays active.
            if (Keyboard.isKeyDownNum9)
            {
                helpNavigator.isActive = true;
                helpNavigator.gameObject.SetActive(true);
            }
            else
            {
                navigator.navigate();
            }
        }
    }

}
