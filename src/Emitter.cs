using UnityEngine;

/// <summary>
/// Controller on an emitter prefab made by EFF.CreateEmitter: its particle systems start when it
/// is made, and it is alive while any of them still has particles, after which EFF destroys it.
/// </summary>
public class Emitter : MonoBehaviour
{
	void Awake()
	{
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
		{
			particle.Play();
		}
	}

	/// <summary>
	/// The particles run on their own; nothing else to advance.
	/// </summary>
	public void Process(float deltaTime)
	{
	}

	public bool IsAlived
	{
		get
		{
			foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
			{
				if (particle.IsAlive())
				{
					return true;
				}
			}

			return false;
		}
	}

	public void Destroy()
	{
		GameObject.Destroy(gameObject);
	}
}
