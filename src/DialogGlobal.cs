/*
 * Keeps one persistent instance that owns the shared modal UI: a general dialog and a payment
 * dialog built on the active canvas by setCanvas, plus a tips panel and a loading screen created
 * on first use. Static methods reach that instance and do nothing while none exists. Each dialog
 * call first runs resetDialog to clear the previous handlers and any pending timed close. It then
 * fills in the text, shows the right buttons, and wires navigator slots and mouse clicks to the
 * same actions. back, hide and handleKey route player input to the open dialog, with hideAction
 * and markHide as state kept between calls.
 */
using UnityEngine;
using CALNEVIK;
using UnityEngine.Events;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class DialogGlobal : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every static entry point checks it first, so calls made before the object
    /// wakes are ignored.
    /// </summary>
    private static DialogGlobal _instance;

    /// <summary>
    /// Parent for the dialogs, tips panel and loading screen; handleKey also reads a BaseScene lock
    /// from it.
    /// </summary>
    public Transform canvas;

    public Dialog dialogPrefab;
    public Dialog payViewPrefab;
    public Tips tipsPrefab;
    public Loading loadingPrefab;

    /// <summary>
    /// Built by setCanvas; dialogOK, dialogConfirm and dialogInfo all reuse this one object, so
    /// only one of them is visible at a time and each call overwrites the last.
    /// </summary>
    private Dialog dialog;
    private Dialog payView;
    /// <summary>
    /// Created by the first dialogTips call and kept afterwards.
    /// </summary>
    private Tips tips;

    private Text text;

    private Loading loading;

    /// <summary>
    /// The open dialog's caller-supplied cancel action; back runs it once and clears it, and
    /// resetDialog clears it too.
    /// </summary>
    private static Action hideAction;

    /// <summary>
    /// Set by hide after it closes the dialogs; while set, the next hide call only clears it and
    /// returns. Showing a dialog or setting a canvas clears it.
    /// </summary>
    private static bool markHide = false;

    // The pending close of an info dialog, stopped when another dialog takes its place.
    private Coroutine infoClose;

    /// <summary>
    /// Registers this object as the singleton and keeps it alive across scene loads.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        // 设置为跳转界面不会销毁
        DontDestroyOnLoad(_instance.gameObject);
    }

    /// <summary>
    /// Points the singleton at a new canvas and builds new dialog and payment dialog objects under
    /// it, placed and rotated like the canvas and left hidden. A null instance or canvas leaves
    /// everything unchanged. The wiring set here is the default: the exit key plays the cancel
    /// sound and calls back, each of three slots plays the cursor sound on hover, and activating a
    /// slot plays a confirm or cancel sound and deactivates the general dialog, until a dialog call
    /// replaces slots 0 and 1.
    /// </summary>
    public static void setCanvas(Transform newCanvas)
    {
        if (_instance == null)
            return;

        if (newCanvas == null)
            return;

        // 设置高亮主界面Canvas
        _instance.canvas = newCanvas;
        // A newly set canvas starts with no pending hide mark.
        markHide = false;

        // 创建对话框提示
        {
            RectTransform rct = newCanvas.GetComponent<RectTransform>();
            Vector3 pos = rct.position;
            Quaternion q = rct.rotation;
            Dialog t = Instantiate(_instance.dialogPrefab, pos, q) as Dialog;
            t.transform.SetParent(newCanvas);
            // SetParent keeps world scale by default, so the local scale is reset to keep the
            // prefab's own size under the canvas.
            t.transform.localScale = Vector3.one;
            _instance.dialog = t;
            // Starts hidden; dialogOK, dialogConfirm and dialogInfo activate it.
            t.gameObject.SetActive(false);

            // 定义对话框行为
            t.navigator.exitAction = () =>
            {
                AudioManager.getInstance().playSound("sound/取消1");
                back();
            };

            // Three delegate slots are prepared; the dialog calls later overwrite only slots 0 and
            // 1, so slot 2 keeps the handler set here.
            t.navigator.initDelegates(3);
            t.navigator.setNavigatorHover(0, () =>
            {
                // 播放音效
                AudioManager.getInstance().playSound("sound/光标移动界面");
            });
            t.navigator.setNavigatorHover(1, () =>
            {
                // 播放音效
                AudioManager.getInstance().playSound("sound/光标移动界面");
            });
            t.navigator.setNavigatorHover(2, () =>
            {
                // 播放音效
                AudioManager.getInstance().playSound("sound/光标移动界面");
            });
            t.navigator.setNavigatorActive(0, () =>
            {
                AudioManager.getInstance().playSound("sound/确认1");
                _instance.dialog.gameObject.SetActive(false);

            });
            t.navigator.setNavigatorActive(1, () =>
            {
                AudioManager.getInstance().playSound("sound/取消1");
                _instance.dialog.gameObject.SetActive(false);
            });

            t.navigator.setNavigatorActive(2, () =>
            {
                AudioManager.getInstance().playSound("sound/确认1");
                _instance.dialog.gameObject.SetActive(false);
            });
        }



        // 创建缴费对话框
        {
            RectTransform rct = newCanvas.GetComponent<RectTransform>();
            Vector3 pos = rct.position;
            Quaternion q = rct.rotation;
            Dialog t = Instantiate(_instance.payViewPrefab, pos, q) as Dialog;
            t.transform.SetParent(newCanvas);
            t.transform.localScale = Vector3.one;
            _instance.payView = t;
            // The payment dialog is wired like the general one and is shown only by dialogPay.
            t.gameObject.SetActive(false);

            // 定义对话框行为
            t.navigator.exitAction = () =>
            {
                AudioManager.getInstance().playSound("sound/取消1");
                back();
            };

            t.navigator.initDelegates(3);
            t.navigator.setNavigatorHover(0, () =>
            {
                // 播放音效
                AudioManager.getInstance().playSound("sound/光标移动界面");
            });
            t.navigator.setNavigatorHover(1, () =>
            {
                // 播放音效
                AudioManager.getInstance().playSound("sound/光标移动界面");
            });
            t.navigator.setNavigatorHover(2, () =>
            {
                // 播放音效
                AudioManager.getInstance().playSound("sound/光标移动界面");
            });
            t.navigator.setNavigatorActive(0, () =>
            {
                AudioManager.getInstance().playSound("sound/确认1");
                _instance.dialog.gameObject.SetActive(false);

            });
            t.navigator.setNavigatorActive(1, () =>
            {
                AudioManager.getInstance().playSound("sound/取消1");
                _instance.dialog.gameObject.SetActive(false);
            });

            t.navigator.setNavigatorActive(2, () =>
            {
                AudioManager.getInstance().playSound("sound/确认1");
                _instance.dialog.gameObject.SetActive(false);
            });
        }


    }
    /// <summary>
    /// Shows the success or failure tip. The panel is built under the current canvas on first use,
    /// so a canvas must be set by then. It is hidden before showOK or showFail, so each call starts
    /// from the hidden state.
    /// </summary>
    public static void dialogTips(bool ok = true)
    {//ok为false时播放错误提示

        if (_instance == null)
            return;

        if (_instance.tips == null)
        {
            RectTransform rct = _instance.canvas.GetComponent<RectTransform>();
            Vector3 pos = rct.position;
            Quaternion q = rct.rotation;
            Tips t = Instantiate(_instance.tipsPrefab, pos, q) as Tips;
            t.transform.SetParent(_instance.canvas);
            t.transform.localScale = Vector3.one;
            _instance.tips = t;

         
            
        }

        hideTips();
      

        if (ok)
        {
            _instance.tips.gameObject.SetActive(true);
            _instance.tips.showOK();
        }
        else
        {
            _instance.tips.gameObject.SetActive(true);
            _instance.tips.showFail();
        }
    }
    /// <summary>
    /// Same flow as the bool overload, but shows the given text through showText.
    /// </summary>
    public static void dialogTips(string text)
    {

        if (_instance == null)
            return;

        if (_instance.tips == null)
        {
            RectTransform rct = _instance.canvas.GetComponent<RectTransform>();
            Vector3 pos = rct.position;
            Quaternion q = rct.rotation;
            Tips t = Instantiate(_instance.tipsPrefab, pos, q) as Tips;
            t.transform.SetParent(_instance.canvas);
            t.transform.localScale = Vector3.one;
            _instance.tips = t;



        }

        hideTips();

        {
            _instance.tips.gameObject.SetActive(true);
            _instance.tips.showText(text);
        }
    }
    /// <summary>
    /// Deactivates the tips panel if it has been created; otherwise does nothing.
    /// </summary>
    public static void hideTips()
    {

        if (_instance == null)
            return;

        if (_instance.tips != null)
        {
            _instance.tips.gameObject.SetActive(false);
        }
    }

    // 设置对话框
    public static void dialogOK(string text, Action okAction = null, Action cancelAction = null)
    {
        // Shows a one-button message: OK and back are visible, cancel is hidden, and the navigator
        // has one column and one item. Without okAction, OK plays the confirm sound and hides the
        // dialog. A supplied okAction replaces that entirely, so the dialog stays open unless
        // okAction closes it. The same rule holds for cancelAction, which is also stored in
        // hideAction so the exit key reaches it through back.
        if (_instance == null)
            return;

        // Clears the last dialog's slots, hideAction and any pending timed close before new
        // handlers are set.
        resetDialog();

        markHide = false;


        Dialog dialog_ = _instance.dialog;
        dialog_.showDialog();

        var closeActionOK = new Action(delegate
        {
            AudioManager.getInstance().playSound("sound/确认1");
            _instance.dialog.gameObject.SetActive(false);
        });
        var closeActionCancel = new Action(delegate
        {
            AudioManager.getInstance().playSound("sound/取消1");
            _instance.dialog.gameObject.SetActive(false);
        });

        if (dialog_ != null)
        {
            dialog_.text.text = text;

            dialog_.gameObject.SetActive(true);
            dialog_.okButton.gameObject.SetActive(true);
            dialog_.cancelButton.gameObject.SetActive(false);
            dialog_.backButton.gameObject.SetActive(true);

            dialog_.navigator.col = 1;
            dialog_.navigator.count = 1;

            if (okAction != null)
            {
                closeActionOK = okAction;
            }
            
            dialog_.navigator.setNavigatorActive(0, closeActionOK);

            if (cancelAction != null)
            {
                closeActionCancel = cancelAction;
                hideAction = cancelAction;
            }

            dialog_.navigator.setNavigatorActive(1, closeActionCancel);

            // switchSub moves the navigator to slot 0 once the slots are filled.
            dialog_.navigator.switchSub(0, true);

            // Key map entry 1 is banned to match the single navigator item; dialogConfirm and
            // dialogPay deBan it again.
            dialog_.navigator.keyMap.ban(1);


            // Mouse clicks call the same delegates as keyboard activation, and the back button
            // runs the cancel action.
            EventTriggerListener.Get(dialog_.okButton.gameObject).onClick = b => closeActionOK();
            EventTriggerListener.Get(dialog_.cancelButton.gameObject).onClick = b => closeActionCancel();
            EventTriggerListener.Get(dialog_.backButton.gameObject).onClick = b => closeActionCancel();

        }

    }

    /// <summary>
    /// Drops navigator slots 0 and 1 and hideAction, and stops a running dialogInfo timer so it
    /// cannot close the next dialog or run its action.
    /// </summary>
    public static void resetDialog()
    {
        if (_instance == null)
            return;

        Dialog dialog_ = _instance.dialog;
        dialog_.navigator.setNavigatorActive(0, null);
        dialog_.navigator.setNavigatorActive(1, null);
        hideAction = null;
        if (_instance.infoClose != null)
            _instance.StopCoroutine(_instance.infoClose);
    }


    /// <summary>
    /// Shows a two-button confirmation with OK, cancel and back all visible, using dialogOK's rule
    /// that a supplied action replaces the default close.
    /// </summary>
    public static void dialogConfirm(string text, Action okAction = null, Action cancelAction = null)
    {
        if (_instance == null)
            return;

        // Any visible tip is hidden before the question appears.
        hideTips();

        resetDialog();

        markHide = false;

        Dialog dialog_ = _instance.dialog;

        dialog_.showDialog();
        var closeActionOK = new Action(delegate
        {
            AudioManager.getInstance().playSound("sound/确认1");
            _instance.dialog.gameObject.SetActive(false);
        });
        var closeActionCancel = new Action(delegate
        {
            AudioManager.getInstance().playSound("sound/取消1");
            _instance.dialog.gameObject.SetActive(false);
        });

        if (dialog_ != null)
        {
            Debug.Log("show confirm!");
            // defaultCursor is set to 1; after wiring, the cursor moves to 0 and then to 1, so the
            // selection ends on the cancel slot.
            dialog_.navigator.defaultCursor = 1;
            dialog_.text.text = text;

            dialog_.gameObject.SetActive(true);
            dialog_.okButton.gameObject.SetActive(true);
            dialog_.cancelButton.gameObject.SetActive(true);
            dialog_.backButton.gameObject.SetActive(true);

            dialog_.navigator.col = 2;
            dialog_.navigator.count = 2;

            if (okAction != null)
            {
                closeActionOK = okAction;
            }
            

            dialog_.navigator.setNavigatorActive(0, closeActionOK);

            if (cancelAction != null)
            {
                closeActionCancel = cancelAction;
                hideAction = cancelAction;
            }

            dialog_.navigator.setNavigatorActive(1, closeActionCancel);

            dialog_.navigator.switchSub(0, true);

            // Re-enables key map entry 1, which dialogOK may have banned.
            dialog_.navigator.keyMap.deBan(1);

            EventTriggerListener.Get(dialog_.okButton.gameObject).onClick = b => closeActionOK();
            EventTriggerListener.Get(dialog_.cancelButton.gameObject).onClick = b => closeActionCancel();
            EventTriggerListener.Get(dialog_.backButton.gameObject).onClick = b => closeActionCancel();
        }
        dialog_.navigator.switchSub(1, true);

    }

    /// <summary>
    /// 对话框提示信息，动作后关闭
    /// </summary>
    /// <param name="text">字符串必须小于30个汉字</param>
    /// <param name="closeTime">关闭时间s</param>
    public static void dialogInfo(string text, float closeTime, Action okAction = null)
    {
        
        // Shows the text with no buttons and closes it after closeTime seconds through a
        // coroutine. For example, dialogInfo(msg, 2f) hides the dialog 2 s later, unless another
        // dialog call runs resetDialog first and stops the timer. A supplied okAction runs at that
        // moment instead of the default close, so the dialog stays up unless okAction hides it.
        if (_instance == null)
            return;

        resetDialog();

        markHide = false;

        Dialog dialog_ = _instance.dialog;
        dialog_.showDialog();

        var closeActionOK = new Action(delegate
        {
            AudioManager.getInstance().playSound("sound/确认1");
            _instance.dialog.gameObject.SetActive(false);
        });
        
        if (dialog_ != null)
        {
            dialog_.text.text = text;

            dialog_.gameObject.SetActive(true);
            // All three buttons are hidden, so the timer, back or hide is what closes this dialog.
            dialog_.okButton.gameObject.SetActive(false);
            dialog_.cancelButton.gameObject.SetActive(false);
            dialog_.backButton.gameObject.SetActive(false);
      
            if (okAction != null)
            {
                closeActionOK = okAction;
            }
            // The coroutine handle is kept so resetDialog can stop it.
            _instance.infoClose = _instance.StartCoroutine(Util.DelayToDo(() => closeActionOK(), closeTime));

        }
        
    }

    /// <summary>
    /// Shows the payment dialog with the item name as the main text and the price after a fixed
    /// label in the cost text. defaultCursorYes picks the starting selection: true gives slot 0 and
    /// false gives slot 1, the cancel slot. Actions follow dialogConfirm's rules, but the default
    /// closes hide payView, and the back button is neither shown nor wired here.
    /// </summary>
    public static void dialogPay(string name, string price, bool defaultCursorYes = false, Action okAction = null, Action cancelAction = null)
    {
        if (_instance == null)
            return;

        hideTips();

        resetDialog();

        markHide = false;

        Dialog dialog_ = _instance.payView;
        dialog_.showDialog();

        int cursorId = defaultCursorYes ? 0 : 1;

        // 重组方法
        var closeActionOK = new Action(delegate
        {
            AudioManager.getInstance().playSound("sound/确认1");
            _instance.payView.gameObject.SetActive(false);
        });
        var closeActionCancel = new Action(delegate
        {
            AudioManager.getInstance().playSound("sound/取消1");
            _instance.payView.gameObject.SetActive(false);
        });

        if (dialog_ != null)
        {
            dialog_.navigator.defaultCursor = cursorId;
            dialog_.text.text = name;
            dialog_.textCost.text = "资费：" + price;

            dialog_.gameObject.SetActive(true);
            dialog_.okButton.gameObject.SetActive(true);
            dialog_.cancelButton.gameObject.SetActive(true);

            dialog_.navigator.col = 2;
            dialog_.navigator.count = 2;

            if (okAction != null)
            {
                closeActionOK = okAction;
            }
            

            dialog_.navigator.setNavigatorActive(0, closeActionOK);

            if (cancelAction != null)
            {
                closeActionCancel = cancelAction;
                hideAction = cancelAction;
            }

            dialog_.navigator.setNavigatorActive(1, closeActionCancel);

            dialog_.navigator.switchSub(0, true);

            dialog_.navigator.keyMap.deBan(1);

            EventTriggerListener.Get(dialog_.okButton.gameObject).onClick = b => closeActionOK();
            EventTriggerListener.Get(dialog_.cancelButton.gameObject).onClick = b => closeActionCancel();
        }
        // Moving to slot 0 first and then to cursorId leaves the selection on the requested slot;
        // for example, defaultCursorYes false ends on slot 1.
        dialog_.navigator.switchSub(cursorId, true);



    }



    // 设置Loading界面
    public static void showLoading()
    {
        // Shows the loading screen and creates it centred on the canvas on first use; without a
        // canvas it does nothing. Open tips and dialogs are hidden first, subject to hide's
        // markHide rule.
        if (_instance == null)
            return;

        if (_instance.canvas == null)
            return;
        // 创建Loading
        Loading loading = _instance.loading;
        if (loading == null)
        {
            RectTransform rct = _instance.canvas.GetComponent<RectTransform>();
            Vector3 pos = rct.position;
            Quaternion q = rct.rotation;
            Loading t = Instantiate(_instance.loadingPrefab, pos, q) as Loading;
            t.transform.SetParent(_instance.canvas);
            t.transform.localScale = Vector3.one;
            // Unlike the dialogs, the loading screen is also moved to the canvas origin.
            t.transform.localPosition = Vector3.zero;
            _instance.loading = t;
            loading = t;
        }

        hideTips();

        hide();

        // 显示生成的Loading界面
        if (loading != null)
        {
            loading.gameObject.SetActive(true);
        }

        
    }

    /// <summary>
    /// Passes the progress to the loading screen; before showLoading has created one, the value is
    /// dropped.
    /// </summary>
    public static void loadingPercent(float percent)
    {
        if (_instance == null)
            return;

        Loading loading = _instance.loading;
        if (loading != null)
        {
            loading.setProgress(percent);
        }
    }

    /// <summary>
    /// Only deactivates the screen; the object is kept for the next showLoading.
    /// </summary>
    public static void hideLoading()
    {
        if (_instance == null)
            return;

        Loading loading = _instance.loading;
        if (loading != null)
        {
            loading.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the open dialog's caller-supplied cancel action at most once, then hides both dialogs.
    /// If no cancelAction was given, only hide runs. The navigator exit key set up in setCanvas
    /// comes here.
    /// </summary>
    public static void back()
    {
        if (hideAction != null && isDialogActive())
        {
            hideAction();
            hideAction = null;
        }
        hide();
    }

    /// <summary>
    /// Closes both dialogs and resets their handlers, but alternates with markHide. The first call
    /// after a dialog is shown hides the dialogs and sets the mark. A second call with no dialog
    /// shown in between only clears the mark. For example, if back runs and then showLoading, back
    /// hides and marks, and showLoading's hide just clears the mark.
    /// </summary>
    public static void hide()
    {
        if (_instance == null)
            return;

        Dialog dialog = _instance.dialog;
        Dialog payView = _instance.payView;
        if (markHide)
        {
            markHide = false;
            return;
        }
        else
        {
            markHide = true;
        }
        if (dialog != null)
            dialog.gameObject.SetActive(false);

        if (payView != null)
            payView.gameObject.SetActive(false);

        resetDialog();
    }

    /// <summary>
    /// True when the general or the payment dialog is active and enabled; &amp;&amp; binds before
    /// ||, so each dialog is tested on its own.
    /// </summary>
    public static bool isDialogActive()
    {
        if (_instance == null)
            return false;

        return _instance.dialog != null && _instance.dialog.isActiveAndEnabled || _instance.payView != null && _instance.payView.isActiveAndEnabled;
    }

    /// <summary>
    /// 对话框导航按键控制
    /// </summary>
    public static bool handleKey()
    {
        // Returns true when the dialogs take the key and false when the caller should handle it.
        if (_instance == null)
            return false;

        // 裁决
        if (_instance.canvas != null)
        {
            // While the canvas's BaseScene reports isLock, the key is taken without any dialog
            // navigating.
            BaseScene bs = _instance.canvas.gameObject.GetComponent<BaseScene>();
            // 判断是否当前画布锁定
            if (bs != null && bs.isLock)
            {
                return true; 
            }
        }

        // Each open dialog whose navigator is active steps its navigation, and the key counts as
        // taken even if neither navigator is active.
        if (isDialogActive())
        {
            if (_instance.dialog.isActiveAndEnabled && _instance.dialog.navigator.isActive)
            {
                _instance.dialog.navigator.navigate();
            }

            if (_instance.payView.isActiveAndEnabled && _instance.payView.navigator.isActive)
            {
                _instance.payView.navigator.navigate();
            }

            return true;
        }
        return false;
    }

}
