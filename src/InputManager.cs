/*
 * Static helpers that map game actions (number choices, confirm, arrows, menu and back) onto one
 * or more physical keys through Unity's legacy Input class. Most actions come in three forms:
 * GetKeyDown is true only on the frame a key goes down, GetKeyUp only on the frame it is released,
 * and GetKey on every frame it is held. Actions bound to several keys test them in a fixed order
 * and stop at the first match, so the result is a logical OR of those keys. Input state is per
 * frame, so callers should poll these from Update.
 */
using UnityEngine;

[System.Serializable]
public class InputManager : MonoBehaviour
{
	/// <summary>
	/// True on the frame the top-row 5 or keypad 5 goes down; the keypad is queried only when
	/// Alpha5 was false, so pressing both in one frame still yields a single true.
	/// </summary>
	public static bool isKeyDownNum5()
	{
		bool isKeyDown = Input.GetKeyDown( KeyCode.Alpha5 );
		
		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.Keypad5 );

		return isKeyDown;
	}

	public static bool isKeyDownNum1()
	{
		bool isKeyDown = Input.GetKeyDown( KeyCode.Alpha1 );
		
		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.Keypad1 );
		
		return isKeyDown;
	}

	public static bool isKeyDownNum2()
	{
		bool isKeyDown = Input.GetKeyDown( KeyCode.Alpha2 );
		
		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.Keypad2 );
		
		return isKeyDown;
	}

	public static bool isKeyDownNum3()
	{
		bool isKeyDown = Input.GetKeyDown( KeyCode.Alpha3 );
		
		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.Keypad3 );
		
		return isKeyDown;
	}

	/// <summary>
	/// Same two-key pattern as the other digit helpers; 0 is not a digit helper here because
	/// isKeyDownBack claims both zero keys.
	/// </summary>
	public static bool isKeyDownNum9()
	{
		bool isKeyDown = Input.GetKeyDown( KeyCode.Alpha9 );
		
		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.Keypad9 );
		
		return isKeyDown;
	}
	
	/// <summary>
	/// Confirm action spans joystick button 0, keypad Enter, Return, Space and LineFeed. Example:
	/// with Return and Space both pressed this frame, JoystickButton0 and KeypadEnter give false,
	/// Return gives true, and Space is never queried.
	/// </summary>
	public static bool isKeyDownEnter()
	{
		bool isKeyDown = Input.GetKeyDown( KeyCode.JoystickButton0 );
		
		if( !isKeyDown)
			isKeyDown = Input.GetKeyDown( KeyCode.KeypadEnter );
				
		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.Return );		

		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.Space );

		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.LineFeed );
		
		return isKeyDown;
	}
	
	/// <summary>
	/// True when any one of the five confirm keys is released this frame, even if another is still
	/// held. Releasing Space while Return stays down makes this true while isKeyPressEnter also
	/// stays true.
	/// </summary>
	public static bool isKeyUpEnter()
	{
		bool isKeyUp = Input.GetKeyUp( KeyCode.JoystickButton0 );
		
		if( !isKeyUp)
			isKeyUp = Input.GetKeyUp( KeyCode.KeypadEnter );
		
		if( !isKeyUp )
			isKeyUp = Input.GetKeyUp( KeyCode.Return );		
		
		if( !isKeyUp )
			isKeyUp = Input.GetKeyUp( KeyCode.Space );
		
		if( !isKeyUp )
			isKeyUp = Input.GetKeyUp( KeyCode.LineFeed );
		
		return isKeyUp;
	}
	
	/// <summary>
	/// Held-state check over the same five keys, true on every frame at least one is down.
	/// </summary>
	public static bool isKeyPressEnter()
	{
		bool isKeyPress = Input.GetKey( KeyCode.JoystickButton0 );
		
		if( !isKeyPress)
			isKeyPress = Input.GetKey( KeyCode.KeypadEnter );
		
		if( !isKeyPress)
			isKeyPress = Input.GetKey( KeyCode.Return );		 

		if( !isKeyPress )
			isKeyPress = Input.GetKey( KeyCode.Space );
		
		if( !isKeyPress )
			isKeyPress = Input.GetKey( KeyCode.LineFeed );
		
		return isKeyPress;
	}
		
	
	/// <summary>
	/// Each arrow action is bound to exactly one key, so these return Unity's value directly.
	/// </summary>
	public static bool isKeyDownLeft()
	{
		return Input.GetKeyDown( KeyCode.LeftArrow );
	}
	
	public static bool isKeyUpLeft()
	{
		return Input.GetKeyUp( KeyCode.LeftArrow );
	}
	
	public static bool isKeyPressLeft()
	{
		return Input.GetKey( KeyCode.LeftArrow );
	}
		
	public static bool isKeyDownRight()
	{
		return Input.GetKeyDown( KeyCode.RightArrow );
	}
	
	public static bool isKeyUpRight()
	{
		return Input.GetKeyUp( KeyCode.RightArrow );
	}
	
	public static bool isKeyPressRight()
	{
		return Input.GetKey( KeyCode.RightArrow );
	}
	
	public static bool isKeyDownUp()
	{
		return Input.GetKeyDown( KeyCode.UpArrow );
	}
	
	public static bool isKeyUpUp()
	{
		return Input.GetKeyUp( KeyCode.UpArrow );
	}
	
	public static bool isKeyPressUp()
	{
		return Input.GetKey( KeyCode.UpArrow );
	}
	
	public static bool isKeyDownDown()
	{
		return Input.GetKeyDown( KeyCode.DownArrow );
	}
	
	public static bool isKeyUpDown()
	{
		return Input.GetKeyUp( KeyCode.DownArrow );
	}
	
	public static bool isKeyPressDown()
	{
		return Input.GetKey( KeyCode.DownArrow );
	}
	
	/// <summary>
	/// Menu action accepts the Menu key, Home or LeftControl; RightControl is not among them.
	/// </summary>
	public static bool isKeyDownMenu()
	{
		bool isKeyDown = Input.GetKeyDown( KeyCode.Menu );
		
		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.Home );
		
		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.LeftControl );
		
		return isKeyDown;
	}	

	public static bool isKeyUpMenu()
	{
		bool isKeyUp = Input.GetKeyUp( KeyCode.Menu );
		
		if( !isKeyUp )
			isKeyUp = Input.GetKeyUp( KeyCode.Home );
		
		if( !isKeyUp )
			isKeyUp = Input.GetKeyUp( KeyCode.LeftControl );
		
		return isKeyUp;
	}	
	
	public static bool isKeyPressMenu()
	{
		bool isKeyPress = Input.GetKey( KeyCode.Menu );
		
		if( !isKeyPress )
			isKeyPress = Input.GetKey( KeyCode.Home );
		
		if( !isKeyPress )
			isKeyPress = Input.GetKey( KeyCode.LeftControl );
		
		return isKeyPress;
	}	
		
	/// <summary>
	/// Back action accepts Escape and both zero keys, so 0 on either the top row or the keypad acts
	/// as back.
	/// </summary>
	public static bool isKeyDownBack()
	{
		bool isKeyDown = Input.GetKeyDown( KeyCode.Escape );
		
		if( !isKeyDown )
			isKeyDown = Input.GetKeyDown( KeyCode.Keypad0 );

        if (!isKeyDown)
            isKeyDown = Input.GetKeyDown(KeyCode.Alpha0);
		
		return isKeyDown;
	}	

	public static bool isKeyUpBack()
	{
		bool isKeyUp = Input.GetKeyUp( KeyCode.Escape );

		if( !isKeyUp )
			isKeyUp = Input.GetKeyUp( KeyCode.Keypad0 );

        if (!isKeyUp)
            isKeyUp = Input.GetKeyUp(KeyCode.Alpha0);

		return isKeyUp;
	}	
	
	/// <summary>
	/// Held-state form of back, true while Escape, Keypad0 or Alpha0 is down.
	/// </summary>
	public static bool isKeyPressBack()
	{
		bool isKeyPress = Input.GetKey( KeyCode.Escape );

		if( !isKeyPress )
			isKeyPress = Input.GetKey( KeyCode.Keypad0 );

		if( !isKeyPress )
			isKeyPress = Input.GetKey( KeyCode.Alpha0 );

		return isKeyPress;
	}	
}
