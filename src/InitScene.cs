/*
 * Bootstraps the game. Awake starts downloading per-channel feature switches and loads hero data
 * from the assigned text asset. The download callback applies the switches to Game and then moves
 * on to MainScene, whether or not parsing worked.
 */
using UnityEngine;
using LitJson;

public class InitScene : BaseScene
{
    public TextAsset text;
    // Use this for initialization
    void Awake()
    {
        initSwitch();
        // Runs without waiting for the download, which finishes through the callback above.
        Game.initHerosByAsset(text.text);
    }

    /// <summary>
    /// Returns saved progress to a fresh state: game level 1, stage unlocked, six baby flags
    /// cleared, no horse, all eight heroes at payment level 0, and an empty rank list.
    /// </summary>
    void reset()
    {
        Game.GameLevel = 1;
        Game.GameStageUnlock = true;
        Game.Babies = "0,0,0,0,0,0";
        Game.Horse = 0;
        Game.setHeroPayment(0, 0);
        Game.setHeroPayment(1, 0);
        Game.setHeroPayment(2, 0);
        Game.setHeroPayment(3, 0);
        Game.setHeroPayment(4, 0);
        Game.setHeroPayment(5, 0);
        Game.setHeroPayment(6, 0);
        Game.setHeroPayment(7, 0);
        PlayerPrefs.SetString("rank", string.Empty);
    }
    public void init()
    {
        Debug.Log(System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        changeScene("MainScene");
    }

    void initSwitch()
    {
        //初始化开关
        FileUtil.getInstance().loadFileByWWW("http://config.gamehost.example/config/guobao.json", (ret) =>
        {
            if (ret.text != null)
            {
                try
                {
                    JsonData jsonData = JsonMapper.ToObject(ret.text);
                    if (jsonData != null && jsonData[PublishConfig.CHANNEL] != null)
                    {
                        // Flags are assigned one by one. A missing or non-bool entry throws
                        // partway and leaves the earlier flags applied; the catch only logs it.
                        Game.checkPointSelectDefault = (bool)jsonData[PublishConfig.CHANNEL]["checkPoint"];
                        Game.bossTipSelectDefault = (bool)jsonData[PublishConfig.CHANNEL]["bossTip"];
                        Game.equipSelectDefault = (bool)jsonData[PublishConfig.CHANNEL]["equip"];
                        Game.babySelectDefault = (bool)jsonData[PublishConfig.CHANNEL]["baby"];
                        Game.horseSelectDefault = (bool)jsonData[PublishConfig.CHANNEL]["horse"];
                        Game.paySwitch = (bool)jsonData[PublishConfig.CHANNEL]["pay"];
                        UnityEngine.Debug.Log("boss:" + jsonData[PublishConfig.CHANNEL]["bossTip"].ToString());
                        UnityEngine.Debug.Log(Game.bossTipSelectDefault);
                    }
                }
                catch (System.Exception exc)
                {
                    Debug.Log(exc.Message);
                }
            }
            // Sits outside the null check and the try, so the game still reaches MainScene with
            // unchanged flags when the download or parse fails.
            init();
        });
    }
}
