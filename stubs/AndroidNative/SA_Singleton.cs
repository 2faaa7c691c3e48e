// Stand-in for the Android Native plug-in's SA_Singleton<T>: one service object per type, kept across scenes.
// The service answers the game on a later frame, as the device's services do: an answer queued with Later
// runs in this object's Update, that is in the frame after the call (the callers attach their handlers
// right after they call, e.g. MANAGER.OnBillingConnected, and MANAGER.purchase counts on a pending state).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

public class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	static T m_instance;
	static bool m_isDestroyed;

	List<Action> m_answers = new List<Action>();

	/// <summary>The service object; made (on a GameObject kept across scenes) when first asked for.</summary>
	public static T instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<T>();
				m_isDestroyed = false;
			}
			return m_instance;
		}
	}

	public static bool IsDestroyed { get { return m_isDestroyed; } }

	/// <summary>Queues an answer of the service; it runs in the next frame.</summary>
	protected void Later(Action answer)
	{
		m_answers.Add(answer);
	}

	void Update()
	{
		// Only the answers queued before this frame; those queued by an answer wait for the next one.
		for (int n = m_answers.Count; n > 0; --n)
		{
			Action answer = m_answers[0];
			m_answers.RemoveAt(0);
			answer();
		}
	}

	void OnDestroy()
	{
		m_isDestroyed = true;
	}
}
