/*
 * Tracks live Effect and Emitter components in two static lists. Process ticks them each frame,
 * then destroys and drops any that report they are no longer alive. Effects join the list through
 * PlayEffect, which loads a prefab via OBJ, sets its duration and starts it, or through AddQueue.
 * CreateEffect and CreateEffectObject only instantiate and leave tracking to the caller.
 * TerminateScene clears both lists without destroying their members.
 */
using UnityEngine;
using System.Collections.Generic;

public static class EFF
{
	static List<Effect> effects = new List<Effect> ();
	static List<Emitter> emitters = new List<Emitter> ();

	public static void InitScene ()
	{

	}

	public static void TerminateScene ()
	{
		effects.Clear ();
		emitters.Clear ();
	}

	public static void Process (float deltaTime)
	{
		ProcessParticle (deltaTime);
		ProcessEmitters (deltaTime);
	}

	static void ProcessParticle (float deltaTime)
	{
		int idx = 0;
		// idx advances only when the current effect survives; after RemoveAt the next item moves
		// into idx, so no entry is skipped.
		while (idx < effects.Count) {
			effects [idx].Process (deltaTime);

			if (!effects [idx].IsAlive) {
				effects [idx].Destroy ();
				effects.RemoveAt (idx);
			} else
				idx++;
		}
	}

	static void ProcessEmitters (float deltaTime)
	{
		int idx = 0;
		while (idx < emitters.Count) {
			emitters [idx].Process (deltaTime);
			
			if (!emitters [idx].IsAlive) {
				emitters [idx].Destroy ();
				emitters.RemoveAt (idx);
			} else
				idx++;
		}
	}

	/// <summary>
	/// Adds an effect to the per-frame list without playing it or setting a duration.
	/// </summary>
	public static void AddQueue (Effect effect)
	{
		effects.Add (effect);
	}

	public static Effect PlayEffect (string effectPath, Vector3 position, float duration = 0f)
	{
		Effect obj = null;
		GameObject go = CreateEffectObject (effectPath, position, Quaternion.identity);

		if (go) {
			obj = go.GetComponent<Effect> ();

			// A prefab without an Effect component is never tracked and null is returned. It is
			// timed out with Destroy only when duration is positive; otherwise it stays in the
			// scene.
			if (obj) {
				obj.SetDuration (duration);
				obj.Play ();

				effects.Add (obj);
			} else if (duration > 0)
				GameObject.Destroy (go, duration);
		}

		return obj;
	}

	/// <summary>
	/// Same as the overload above, except that it uses the caller's rotation instead of identity.
	/// </summary>
	public static Effect PlayEffect (string effectPath, Vector3 position, Quaternion rotation, float duration = 0f)
	{
		Effect obj = null;
		GameObject go = CreateEffectObject (effectPath, position, rotation);
		
		if (go) {
			obj = go.GetComponent<Effect> ();
			
			if (obj) {
				obj.SetDuration (duration);
				obj.Play ();
				
				effects.Add (obj);
			} else if (duration > 0)
				GameObject.Destroy (go, duration);
		}
		
		return obj;
	}

	/// <summary>
	/// The new object is reparented and its local position, rotation and scale are reset, so it
	/// sits exactly at the parent's origin.
	/// </summary>
	public static GameObject CreateEffectObject (string effectPath, Transform parent, float duration = 0)
	{
		GameObject obj = CreateEffectObject (effectPath, duration);

		if (obj) {
			obj.transform.parent = parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
		}

		return obj;
	}


	public static GameObject CreateEffectObject (string effectPath, float duration = 0)
	{
		GameObject obj = null;
		// The Length check alone rejects an empty path. A null path throws here instead of
		// returning null.
		if (effectPath.Length > 0 && effectPath != string.Empty) {
			obj = OBJ.CreateObject (effectPath);

			if (obj && duration > 0)
				GameObject.Destroy (obj, duration);
		}
		return obj;
	}

	public static GameObject CreateEffectObject (string effectPath, Vector3 position, Quaternion rotation)
	{
		GameObject obj = null;
		if (effectPath.Length > 0 && effectPath != string.Empty) {
			obj = OBJ.CreateObject (effectPath, position, rotation);
		}
		return obj;
	}

	public static Effect CreateEffect (string effectPath)
	{
		if (effectPath.Length > 0 && effectPath != string.Empty) {
			GameObject go = OBJ.CreateObject (effectPath);
			if (go)
				return go.GetComponent<Effect> ();
		}
		return null;
	}

	public static Effect CreateEffect (string effectPath, Vector3 position)
	{
		if (effectPath.Length > 0 && effectPath != string.Empty) {
			GameObject go = OBJ.CreateObject (effectPath, position, Quaternion.identity);
			if (go)
				return go.GetComponent<Effect> ();
		}
		return null;
	}

	/// <summary>
	/// Removes only the first matching entry from tracking and does not destroy it. DestroyEffect
	/// below also calls Destroy.
	/// </summary>
	public static void RemoveEffect (Effect effect)
	{
		for (int ii = 0; ii < effects.Count; ++ii) {
			if (effects [ii] == effect) {
				effects.Remove (effects [ii]);
				break;
			}
		}
	}

	public static void DestroyEffect (Effect effect)
	{
		for (int ii = 0; ii < effects.Count; ++ii) {
			if (effects [ii] == effect) {
				effects [ii].Destroy ();
				effects.Remove (effects [ii]);
				break;
			}
		}
	}

	/// <summary>
	/// From now on the emitter is ticked by ProcessEmitters until it reports it is not alive.
	/// </summary>
	public static Emitter CreateEmitter (string path)
	{
		Emitter obj = CreateEmitterObject (path);
		emitters.Add (obj);
		return obj;
	}

	/// <summary>
	/// Returns null for an empty path, a failed load, or a prefab with no Emitter. Unlike
	/// CreateEmitter, it does not register the emitter.
	/// </summary>
	public static Emitter CreateEmitterObject (string path)
	{
		if (path.Length > 0 && path != string.Empty) {
			GameObject go = OBJ.CreateObject (path);
			if (go) {
				Emitter emitter = go.GetComponent<Emitter> ();
				return emitter;
			}
		}
		return null;
	}
}
