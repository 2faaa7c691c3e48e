// Stand-in for Unity's audio, particle, animation, renderer, camera, collider and mesh components: placeholders that
// keep the state the game sets and reads back, and draw or play nothing. A sound or clip "plays" for its length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		float m_startTime;
		float m_pausedAt = -1;
		bool m_playing;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		public float time
		{
			get { return m_playing ? Time.realtimeSinceStartup - m_startTime : (m_pausedAt >= 0 ? m_pausedAt : 0); }
			set { m_startTime = Time.realtimeSinceStartup - value; }
		}

		public bool isPlaying
		{
			get { return m_playing && clip != null && (loop || time < clip.length / Math.Max(0.01f, pitch)); }
		}

		public void Play()
		{
			m_startTime = Time.realtimeSinceStartup - (m_pausedAt >= 0 ? m_pausedAt : 0);
			m_pausedAt = -1;
			m_playing = true;
		}

		public void PlayDelayed(float delay)
		{
			Play();
			m_startTime += delay;
		}

		public void Pause()
		{
			if (m_playing)
				m_pausedAt = time;
			m_playing = false;
		}

		public void Stop()
		{
			m_playing = false;
			m_pausedAt = -1;
		}
	}

	public class ParticleSystem : Component
	{
		float m_startTime = -1;
		float m_stopTime = -1;

		public float startSize = 1f;
		public float startSpeed = 1f;
		public float startLifetime = 1f;
		public float duration = 1f;
		public float playbackSpeed = 1f;
		public bool loop;

		float Elapsed { get { return (Time.time - m_startTime) * playbackSpeed; } }

		public bool isPlaying { get { return m_startTime >= 0 && m_stopTime < 0 && (loop || Elapsed < duration); } }

		public void Play()
		{
			m_startTime = Time.time;
			m_stopTime = -1;
		}

		public void Stop()
		{
			if (isPlaying)
				m_stopTime = Time.time;
		}

		/// <summary>Playing, or its last particles not yet done.</summary>
		public bool IsAlive()
		{
			if (isPlaying)
				return true;
			if (m_startTime < 0)
				return false;
			float end = m_stopTime >= 0 ? m_stopTime : m_startTime + duration / Math.Max(0.01f, playbackSpeed);
			return (Time.time - end) * playbackSpeed < startLifetime;
		}
	}

	public class AnimationState
	{
		internal float m_startTime = -1;

		public int layer;
		public float speed = 1f;
		/// <summary>The placeholder clips last a second.</summary>
		public float length = 1f;

		internal bool Playing { get { return m_startTime >= 0 && (Time.time - m_startTime) * speed < length; } }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// An unknown name gets a new state in this stub, unlike Unity, whose indexer gives null
		/// for a clip the component does not have.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					m_states[name] = state;
				}
				return state;
			}
		}

		/// <summary>Plays the clip from its start and stops the others of its layer.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState other in m_states.Values)
			{
				if (other.layer == state.layer)
					other.m_startTime = -1;
			}
			state.m_startTime = Time.time;
			// Play returns true for any name in this stub, unlike Unity, which returns false when
			// there is no clip of that name.
			return true;
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return m_states.TryGetValue(name, out state) && state.Playing;
		}
	}

	public class Renderer : Component
	{
		Material m_material;

		public bool enabled = true;

		public Material material
		{
			get
			{
				if (m_material == null)
					m_material = new Material((Shader)null);
				return m_material;
			}
			set { m_material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// These three do nothing in this stub, unlike Unity, where they set the line's points and
		/// widths.
		/// </summary>
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
		public void SetWidth(float start, float end) { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			colors = new Color[0];
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which recomputes the mesh's bounds from its
		/// vertices.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;

		public Mesh mesh
		{
			get
			{
				if (m_mesh == null)
					m_mesh = new Mesh();
				return m_mesh;
			}
			set { m_mesh = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor = Color.black;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.FindAll<Camera>())
				{
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		/// <summary>A perspective projection onto the 720 x 1280 screen; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float depth = Math.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
			float scale = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			return new Vector3(Screen.width * 0.5f + local.x / depth * scale, Screen.height * 0.5f + local.y / depth * scale, local.z);
		}
	}
}
