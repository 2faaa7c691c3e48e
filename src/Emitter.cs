using UnityEngine;

/// <summary>
/// Controller on an emitter prefab made by EFF.CreateEmitter: it is alive while any of its particle
/// systems still has particles, after which EFF destroys it.
/// </summary>
public class Emitter : MonoBehaviour
{
	/// <summary>
	/// The particles run on their own; nothing else to advance.
	/// </summary>
	public void Process(float deltaTime)
	{
	}

	public bool IsAlive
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
