using System;
using System.Reflection;
using UnityEngine;

public class BaboonUtils : MonoBehaviour {

	/// <summary>
	/// Changed GameObject's layers.
	/// </summary>
	/// <param name="arrayObj">array of GameObject</param>
	/// <param name="layerName">new layer</param>
	public static void SetLayer(GameObject[] arrayObj, string layerName) {
		SetLayer ( arrayObj, LayerMask.NameToLayer ( layerName ) );
	}
	
	/// <summary>
	/// Changed GameObject's layers.
	/// </summary>
	/// <param name="gameObj">GameObject to be changed</param>
	/// <param name="layerName">new layer</param>
	public static void SetLayer(GameObject gameObj, string layerName) {
		SetLayer ( gameObj, LayerMask.NameToLayer ( layerName ) );
	}

	/// <summary>
	/// Changed GameObject's layers.
	/// </summary>
	/// <param name="arrayObj">array of GameObject</param>
	/// <param name="layerIdx">new layer index</param>
	public static void SetLayer(GameObject[] arrayObj, int layerIdx) {
		for ( int loop=0; loop < arrayObj.Length; loop++ ) {
			SetLayer (arrayObj[loop], layerIdx);
		}
	}
	
	/// <summary>
	/// Changed GameObject's layers.
	/// </summary>
	/// <param name="gameObj">GameObject to be changed</param>
	/// <param name="layerIdx">new layer index</param>
	public static void SetLayer(GameObject gameObj, int layerIdx) {
		// GetComponentsInChildren includes the object itself, so the whole hierarchy gets the new
		// layer.
		Transform[] objList = gameObj.GetComponentsInChildren<Transform> ();
		foreach ( Transform getChild in objList ) {
			getChild.gameObject.layer = layerIdx;
		}
	}

	#region Type Utils
	/// <summary>
	/// Tries the name as given, then this script's assembly, then an assembly named by the text
	/// before the first dot. Returns null when all three fail.
	/// </summary>
	public static Type GetType( String TypeName)
	{
		Type getType = Type.GetType(TypeName);
		if (getType != null) {
			return getType;
		}
		
		getType = Assembly.GetAssembly(typeof(BaboonUtils)).GetType(TypeName);
		if (getType != null) {
			return getType;
		}

		// For "Foo.Bar" this loads assembly "Foo"; an assembly that cannot be found gives null.
		int dotLoc = TypeName.IndexOf ( "." );	
		if ( dotLoc != -1 ) {
			String sAssemblyName = TypeName.Substring(0, dotLoc);
			Assembly getAssembly = null;
			try { getAssembly = Assembly.Load(sAssemblyName); } catch (System.IO.FileNotFoundException) { }
			if (getAssembly != null) {
				return getAssembly.GetType(TypeName);
			}
		}
		
		return null;
	}
	#endregion
}
