using System;
using UnityEngine;

public class InputRedir : MonoBehaviour {

	#region MonoBehaviour Builtin Function

	[NonSerialized]
	static int maxKeyIndex = 510; // every key code, mouse and joystick buttons included, is below 510; see http://docs.unity3d.com/Documentation/Manual/Input.html
	/// readOnce flags
	[NonSerialized]
	static bool[] readOnceKey = new bool[maxKeyIndex];
	[NonSerialized]
	static bool[] readOnceKeyDown = new bool[maxKeyIndex];
	[NonSerialized]
	static bool[] readOnceKeyUp = new bool[maxKeyIndex];

	/// <summary>
	/// Clears every read-once flag each frame, so the Once calls below report a key at most once
	/// per frame. The engine calls it on an InputRedir component in the scene.
	/// </summary>
	public void LateUpdate () {
		for ( int i = 0; i < maxKeyIndex; i++ ) {
			readOnceKey[i] = false;
			readOnceKeyDown[i] = false;
			readOnceKeyUp[i] = false;
		}
	}

	#endregion

	#region Without Logging Build Variant

	public static bool GetKey ( KeyCode key ) {
		return Input.GetKey ( key );
	}

	public static bool GetKeyDown ( KeyCode key ) {
		return Input.GetKeyDown ( key );
	}

	public static bool GetKeyUp ( KeyCode key ) {
		return Input.GetKeyUp ( key );
	}

	#endregion

	/// <summary>
	/// Returns true for the first caller in a frame that sees the key held; later callers in the
	/// same frame get false until LateUpdate resets the flag.
	/// </summary>
	public static bool GetKeyOnce ( KeyCode key ) {
		bool nowKey = Input.GetKey ( key );
		if ( readOnceKey[ ( int ) key ] ) {
			return false;
		}

		readOnceKey[ ( int ) key ] = nowKey;
		return nowKey;
	}

	public static bool GetKeyDownOnce ( KeyCode key ) {
		bool nowKey = Input.GetKeyDown ( key );
		if ( readOnceKeyDown[ ( int ) key ] ) {
			return false;
		}
		
		readOnceKeyDown[ ( int ) key ] = nowKey;
		return nowKey;
	}

	public static bool GetKeyUpOnce ( KeyCode key ) {
		bool nowKey = Input.GetKeyUp ( key );
		if ( readOnceKeyUp[ ( int ) key ] ) {
			return false;
		}
		
		readOnceKeyUp[ ( int ) key ] = nowKey;
		return nowKey;
	}
}
