/*
 * Drives in-app purchases through a set of static fields. pay, multiPay and noPanelPay fill the
 * shared product, name, price, charge point and result callback, then go through a confirm dialog
 * (skipped by noPanelPay) to charge. charge calls into a Java class named by the package config
 * with a random order id. Java reports back through javaCallback on this component, which Awake
 * keeps alive across scenes. Results end in doSuccess, doFail or doCancel, which hide the dialog
 * and invoke the stored callback with the stored product. A new purchase overwrites the fields of
 * one still pending, and in free mode (Game.isShowFree) confirming succeeds without charging.
 */
using UnityEngine;


using System;
using System.Collections.Generic;



public class PayCenter:MonoBehaviour {
    //===================================================================================================
    public static PayCenter _instance;

    //静态变量，Android回调使用
    public static Product productID;//面板中选择的

    //提交支付相关
    private static int price;
    /// <summary>
    /// Replaced by every pay call and invoked once a result arrives; null means results are only
    /// logged and sounded.
    /// </summary>
    private static Action<PayResult, Product> callBack;

    /// <summary>
    /// Identifier handed to the Java charge call, taken from ProductConfig for the chosen product.
    /// </summary>
    private static string chargePoint = string.Empty;

    //productName用于显示购买的物品名称
    private static string productName = string.Empty;
    private static string order_id = string.Empty;
    //付费类型标记
    private static string m_channel;
    private static string m_pay_channel;
    private static string m_classname;
    private static string m_secret;

    private static string m_url;
    private static string m_ver;

    //当前设备唯一标识
    public static string deviceID;

    // =============================================

    private void Awake()
    {
        // Keeps this component across scene loads, so javaCallback and the other receivers remain
        // available while a purchase is pending.
        _instance = this;
        DontDestroyOnLoad(_instance.gameObject);

        // 临时的调整。
        m_classname = PublishConfig.PACKAGE_NAME;
        m_pay_channel = PublishConfig.PAY_CHANNEL;


        // ********************************************
        // 取得手机的唯一设备id
        deviceID = SystemInfo.deviceUniqueIdentifier;

        // deviceID is first set from Unity's device identifier and then overwritten by getUserName
        // from the Java instance. These calls assume the Android player and a package class that
        // exposes a static m_instance.
        Debug.Log("do getDeviceID on android");
        AndroidJavaClass androidJavaClass = new AndroidJavaClass(m_classname);
        AndroidJavaObject instance = androidJavaClass.GetStatic<AndroidJavaObject>("m_instance");
        Debug.Log("call getDeviceID func");
        deviceID = instance.Call<string>("getUserName");
        Debug.Log("java deviceID:" + deviceID);
        Debug.Log("deviceID:" + deviceID);

    }

    /// <summary>
    /// Ignores null or empty ids and keeps the previous value.
    /// </summary>
    public void javaCallBackForDeviceID(string _deviceID)
    {
        if (_deviceID != null && _deviceID != string.Empty)
        {
            deviceID = _deviceID;
            Debug.Log("javaCallback deviceID:" + deviceID);


        }
    }


    /// <summary>
    /// extStr is a format string whose {0} becomes the product name; passing null shows the bare
    /// name. The price shows as "&lt;price&gt;元", or for the two channels checked by name as price
    /// followed by "00云币", so 10 shows "1000云币".
    /// </summary>
    public static void pay(Product _productID = Product.NONE, Action<PayResult, Product> _callBack = null,string extStr = "确认购买{0}吗",bool defaultCursorYes = false)
    {
        productID = _productID;
        callBack = _callBack;

        productName = ProductConfig.getProductName(productID);
        chargePoint = ProductConfig.getChargePoint(productID);


        Debug.Log("ProductInfo:" + productID.ToString() + "||" + chargePoint);
        price = ProductConfig.getPrice(productID);
        


        string buyPriceStr = productName;
        if (extStr != null)
        {
            buyPriceStr = string.Format(extStr, productName);
        }
        string priceStr = price.ToString() + "元";

        if (PublishConfig.CHANNEL == "shiboyun" || PublishConfig.CHANNEL == "zhongjiu-shiboyun")
        {
            priceStr = price + "00云币";
        }

        // Confirm runs a free success or a real charge; decline runs doCancel, which passes CANCEL
        // to the callback.
        DialogGlobal.dialogPay(buyPriceStr, priceStr, defaultCursorYes, () =>
       {
           if (Game.isShowFree)
           {
               doSuccess();
           }
           else
           {
               charge();
           }
       },
       () =>
       {
           doCancel();
       }
    );
    }

    /// <summary>
    /// Sums the prices and joins the names with ", ". A single product is then chosen by the total,
    /// and its charge point is what gets charged. A total of 10 keeps the first product; 20, 25,
    /// 30, 35, 40 and 50 map to the BUY_SKILL_HERO bundles; any other total falls back to the first
    /// product. An empty array throws at productIDs[0].
    /// </summary>
    public static void multiPay(Product[] productIDs, Action<PayResult,Product> _callBack = null, string extStr = "确认购买{0}吗", bool defaultCursorYes = false)
    {
        //productName用于显示购买的物品名称
        price = 0;
        productName = string.Empty;
        callBack = _callBack;
        string[] productNameArr = new string[productIDs.Length];

        for (int i = 0; i < productIDs.Length; i++)
        {
            productNameArr[i] = ProductConfig.getProductName(productIDs[i]);
            Debug.Log(productIDs[i]);
            price += ProductConfig.getPrice(productIDs[i]);
        }

        productName = string.Join(", ", productNameArr);

        
        string buyPriceStr = productName;
        if (extStr != null)
        {
            buyPriceStr = string.Format(extStr, productName);
        }

        if (price == 10)
        {
            productID = productIDs[0];
        } else if (price == 20)
        {
            productID = Product.BUY_SKILL_HERO_20;
        } else if (price == 30)
        {
            productID = Product.BUY_SKILL_HERO_30;
        }
        else if (price == 25)
        {
            productID = Product.BUY_SKILL_HERO_25;
        }
        else if (price == 35)
        {
            productID = Product.BUY_SKILL_HERO_35;
        }
        else if (price == 40)
        {
            productID = Product.BUY_SKILL_HERO_40;
        }
        else if (price == 50)
        {
            productID = Product.BUY_SKILL_HERO_50;
        }
        else
        {
            productID = productIDs[0];
        }


        string priceStr = string.Empty;
        if (PublishConfig.CHANNEL == "shiboyun" || PublishConfig.CHANNEL == "zhongjiu-shiboyun")
        {
            priceStr = price + "00云币";
        }
        else
        {
            // Outside the two named channels, price itself is reassigned to price times
            // CURRENCY_RATE. The converted value is what charge, the server report and doSuccess
            // then use; pay applies no rate.
            priceStr = Convert.ToString(price = price * PublishConfig.CURRENCY_RATE) + PublishConfig.CURRENCY;
        }
        
        chargePoint = ProductConfig.getChargePoint(productID);
        DialogGlobal.dialogPay(buyPriceStr, priceStr, defaultCursorYes, () =>
       {
           if (Game.isShowFree)
           {
               doSuccess();
           }
           else
           {
               charge();
           }
       },
       () =>
       {
           doCancel();
       }
    );
    }

    /// <summary>
    /// No dialog: it charges at once, or succeeds straight away in free mode.
    /// </summary>
    public static void noPanelPay(Product productID, Action<PayResult, Product> _callBack = null)
    {
        //productName用于显示购买的物品名称
        price = 0;
        productName = string.Empty;
        callBack = _callBack;

        Debug.Log(productID);
        
        productName = ProductConfig.getProductName(productID);

        chargePoint = ProductConfig.getChargePoint(productID);
        price = ProductConfig.getPrice(productID);

        if (Game.isShowFree)
        {
            doSuccess();
        }
        else
        {
            charge();
        }
    }

    //充值方法
    //---------------------------------------------------------------------------------
    public static void charge()
    {
        Debug.Log("do charge: chargePoint:" + chargePoint);

        // A fresh 11-character random order id is made for each charge and passed to Java.
        order_id = Util.randStr(11);//程序自动生成 必填

        Debug.Log("do charge on android");
        AndroidJavaClass androidJavaClass = new AndroidJavaClass(m_classname);
        AndroidJavaObject instance = androidJavaClass.GetStatic<AndroidJavaObject>("m_instance");

        // The Java side gets the charge point, price as text, order id, device id and product
        // name; the result arrives later as a message to javaCallback.
        instance.Call("charge",chargePoint,price.ToString(),order_id, deviceID,productName);
    }

    public static void winCharge()
    {
    }

    //补发支付请求
    //--------------------------------------------
    public void Reissue(string itemID)
    {
        
        Prod prod = ProductConfig.GetProductByChargePoint(itemID);

    }

    public void javaCallback(string msg)
    {
        Debug.Log("get java callback msg:" + msg);
        // For the two channels checked by name, "ok" or "success" does nothing here, since success
        // arrives through onShiboyunSuccess instead. "cancel" and "error" both go to doFail, so
        // the callback sees FAIL rather than CANCEL. Any other message is only logged and the
        // callback is not called.
        if (msg == "ok" || msg == "success")
        {

            if (PublishConfig.CHANNEL == "shiboyun" || PublishConfig.CHANNEL == "zhongjiu-shiboyun")
            {
               //payResult会回到Dialog中去执行doSuccess
            }
            else
            {
                doSuccess();
            }
        }
        else if (msg == "cancel")
        {
            doFail();
        }
        else if (msg == "error")
        {
            doFail();
        }
    }

    
    //-------------------------------------

    //用于Android定单付款通知
    public void requestServerForOrder(string param)
    {


        string url = "http://api.gamereport.example/callback/single_report.php";
       
        // Form fields come from the current static price, pay channel, game id, deviceID and
        // publisher, with param as the trade number and an empty description.
        Dictionary<string, string> dict = new Dictionary<string, string>();

        string now = Util.getUtcTime().ToString();
        string sign = string.Empty;
        
        Debug.Log("callbackForOrderReport:" + param);

       //推送内容如下:
        string strAmount = price.ToString();
        string strChannel = PublishConfig.PAY_CHANNEL;
        string strDescription = string.Empty;
        string strGame = PublishConfig.GAMEID.ToString();
        string strPayor = deviceID;
        string strPublisher = PublishConfig.CHANNEL;
        string strTrade_no = param;

        dict.Add("trade_no", strTrade_no); //商户网站订单号
        dict.Add("game", strGame); //推送游戏ID
        dict.Add("channel", strChannel); //支付渠道
        dict.Add("publisher", strPublisher); //游戏发行机构
        dict.Add("payor", strPayor);
        dict.Add("amount", strAmount);
        dict.Add("description", strDescription);

        // Signature input lists the fields as key=value pairs in alphabetical key order joined by
        // '&', between a constant prefix and suffix, and is then hashed with Util.EncodeMd5.
        // Changing a field requires matching changes here and in the dictionary.
        sign = string.Format("YOUR_SIGN_SECRETamount={0}&channel={1}&description={2}&game={3}&payor={4}&publisher={5}&trade_no={6}YOUR_SIGN_SECRET",
                         strAmount,
                         strChannel,
                         strDescription,
                         strGame,
                         strPayor,
                         strPublisher,
                         strTrade_no);

              
        string serverSign = Util.EncodeMd5(sign);

        Debug.Log("destroyOrder===>:" + serverSign);
        Debug.Log("callbackForOrderReport:" + url + "?" + string.Format("amount={0}&channel={1}&description={2}&game={3}&payor={4}&publisher={5}&trade_no={6}&sign={7}",
            strAmount,
         strChannel,
         strDescription,
         strGame,
         strPayor,
         strPublisher,
         strTrade_no,serverSign));


        // An empty hash sends no request.
        if (string.IsNullOrEmpty(serverSign))
        {
            return;
        }

        dict.Add("sign", serverSign);

        // The response is only logged; the outcome does not reach the purchase callback.
        HttpGlobal.post(url, dict, (res) =>
        {
            Debug.Log("orderCallback:" + res);
        });
    }
    

    // 支付成功，失败，取消
    //========================================================================================
    public static void doSuccess()
    {
        // Plays a sound, reports the payment to DCVirtualCurrency with price as a double in "CNY"
        // and the configured pay channel, then hides the dialog and invokes the callback with OK.
        Debug.Log("Pay Success:" + productID);
        //用于显示支付完成信息界面
        AudioManager.getInstance().playSound("paySuccess", null);
        DCVirtualCurrency.paymentSuccess(string.Empty, productName, Convert.ToDouble(price), "CNY", m_pay_channel);
        onSuccess();
    }
    public static void doFail()
    {
        Debug.Log("Pay Fail:" + productID);
        // Plays the failure sound, then hides the dialog and passes FAIL to the callback.
        AudioManager.getInstance().playSound("payFailed", null);

        onFailed();
    }
    public static void doCancel()
    {
        Debug.Log("Pay Cancel:" + productID);
        AudioManager.getInstance().playSound("payCancel", null);

        onCancel();
    }

    //========================================================================================
    //这里的回调仅用于，不提示显示购买成功信息界面，UI操作(游戏内支付面板，如购买装备，宠物等)
    //---------------------
    private static void onSuccess()
    {
        DialogGlobal.hide();

        if (callBack != null)
        {
            callBack(PayResult.OK, productID);
        }
    }

    /// <summary>
    /// The productName parameter hides the static field and is not read; success is reported for
    /// the product stored by the last pay call.
    /// </summary>
    public static void onShiboyunSuccess(string productName)
    {
        DialogGlobal.hide();
        doSuccess();
        
    }

    /// <summary>
    /// Hides the dialog, then passes FAIL and the stored product when a callback is set.
    /// </summary>
    private static void onFailed()
    {
        DialogGlobal.hide();
        if (callBack != null)
        {
            callBack(PayResult.FAIL, productID);
        }
    }

    /// <summary>
    /// Hides the dialog, then passes CANCEL and the stored product when a callback is set.
    /// </summary>
    private static void onCancel()
    {
        DialogGlobal.hide();
        if (callBack != null)
        {
            callBack(PayResult.CANCEL, productID);
        }
    }
    //-------------------
    //结尾部分
    //========================================================================================
}
