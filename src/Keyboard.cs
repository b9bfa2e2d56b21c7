/*
 * Static facade that exposes key states as read-only properties. Each property forwards to the
 * matching InputManager method and keeps no state or cache of its own, so every read queries
 * InputManager again.
 */
using UnityEngine;

public class Keyboard {

    /// <summary>
    /// The number keys 1, 2, 3, 5 and 9 have only a Down property; there are no Up or Press forms
    /// for them.
    /// </summary>
    public static bool isKeyDownNum5
    {
        get
        {
           return InputManager.isKeyDownNum5();
        }
    }
    public static bool isKeyDownNum1
    {
        get
        {
            return InputManager.isKeyDownNum1();
        }
    }

    public static bool isKeyDownNum2
    {
        get
        {
            return InputManager.isKeyDownNum2();
        }
    }
    public static bool isKeyDownNum3
    {
        get
        {
            return InputManager.isKeyDownNum3();
        }
    }

    public static bool isKeyDownNum9
    {
        get
        {
            return InputManager.isKeyDownNum9();
        }
    }

    /// <summary>
    /// Enter, the four arrows, Menu and Back each come in Down, Up and Press forms, and each form
    /// is a separate InputManager call.
    /// </summary>
    public static bool isKeyDownEnter
    {
        get
        {
            return InputManager.isKeyDownEnter();
        }
    }

    public static bool isKeyUpEnter
    {
        get
        {
            return InputManager.isKeyUpEnter();
        }
    }

    public static bool isKeyPressEnter
    {
        get
        {
            return InputManager.isKeyPressEnter();
        }
    }

    public static bool isKeyDownLeft
    {
        get
        {
            return InputManager.isKeyDownLeft();
        }
    }

    public static bool isKeyUpLeft
    {
        get
        {
            return InputManager.isKeyUpLeft();
        }
    }

    public static bool isKeyPressLeft
    {
        get
        {
            return InputManager.isKeyPressLeft();
        }
    }

    public static bool isKeyDownRight
    {
        get
        {
            return InputManager.isKeyDownRight();
        }
    }

    public static bool isKeyUpRight
    {
        get
        {
            return InputManager.isKeyUpRight();
        }
    }

    public static bool isKeyPressRight
    {
        get
        {
            return InputManager.isKeyPressRight();
        }
    }

    public static bool isKeyDownUp
    {
        get
        {
            return InputManager.isKeyDownUp();
        }
    }

    public static bool isKeyUpUp
    {
        get
        {
            return InputManager.isKeyUpUp();
        }
    }

    public static bool isKeyPressUp
    {
        get
        {
            return InputManager.isKeyPressUp();
        }
    }

    public static bool isKeyDownDown
    {
        get
        {
            return InputManager.isKeyDownDown();
        }
    }

    public static bool isKeyUpDown
    {
        get
        {
            return InputManager.isKeyUpDown();
        }
    }

    public static bool isKeyPressDown
    {
        get
        {
            return InputManager.isKeyPressDown();
        }
    }

    public static bool isKeyDownMenu
    {
        get
        {
            return InputManager.isKeyDownMenu();
        }
    }

    public static bool isKeyUpMenu
    {
        get
        {
            return InputManager.isKeyUpMenu();
        }
    }

    public static bool isKeyPressMenu
    {
        get
        {
            return InputManager.isKeyPressMenu();
        }
    }

    public static bool isKeyDownBack
    {
        get
        {
            return InputManager.isKeyDownBack();
        }
    }

    public static bool isKeyUpBack
    {
        get
        {
            return InputManager.isKeyUpBack();
        }
    }

    public static bool isKeyPressBack
    {
        get
        {
            return InputManager.isKeyPressBack();
        }
    }
}
