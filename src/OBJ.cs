/*
 * Loads a prefab from Resources by path and instantiates it, returning null when nothing loads.
 * One overload can parent the clone, and the other places it at a given position and rotation.
 */
using UnityEngine;

public static class OBJ
{
	public static GameObject CreateObject (string path, Transform parent = null)
	{
		Object obj = Resources.Load (path);
		if (obj != null) {
			// The as cast gives null for a non-GameObject asset, and the parent step is then
			// skipped.
			GameObject go = GameObject.Instantiate (obj) as GameObject;
			
			if (parent != null && go != null)
				go.transform.parent = parent;
			
			return go;		
		}
		return null;
	}

	public static GameObject CreateObject (string path, Vector3 pos, Quaternion rot)
	{
		Object obj = Resources.Load (path);
		if (obj != null) {
			return GameObject.Instantiate (obj, pos, rot) as GameObject;
		}
		return null;
	}
}
