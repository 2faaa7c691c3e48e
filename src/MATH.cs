/*
 * Small math helpers: the distance from a point to a ray's line, sine and cosine waves mapped into
 * a range, and cosine easing curves. Graph is a timer that turns elapsed time into a 0 to 1 phase
 * for those waves. Init sets its period, Process advances it and calls the end callback when a
 * cycle completes, and GetRatio, Sin and Cos read the current phase.
 */
using UnityEngine;

static class MATH
{	
	public delegate void	OnCycleEnd();
		
	public static float DistanceToLine(Ray ray, Vector3 point)
	{
		// This equals the perpendicular distance because Unity's Ray keeps its direction
		// normalized.
		return Vector3.Cross(ray.direction, point - ray.origin).magnitude;
	}

	// 시간에 따른 ratio 값
	public static float Sin(float ratio, float min, float max)
	{
		// One full wave per unit of ratio. For example, with a range of 0 to 10, ratio 0 gives 5,
		// 0.25 gives 10 and 0.75 gives 0.
		float v = Mathf.Sin(ratio * Mathf.PI * 2.0f);
		return (0.5f + v * 0.5f) * (max - min) + min;
	}

	public static float Cos(float ratio, float min, float max)
	{
		float v = Mathf.Cos(ratio * Mathf.PI * 2.0f);
		return (0.5f + v * 0.5f) * (max - min) + min;
	}
	
	public static float GetSlerpRatio(float ratio)
	{
		// Eases from 0 to 1 with zero slope at both ends; 0.5 maps to 0.5.
		return (1.0f - Mathf.Cos(ratio * Mathf.PI)) * 0.5f;
	}
	
	public static float GetPowRatio(float ratio, bool inverse = false)
	{
		// Squares ratio, or with inverse takes its square root, then applies the same cosine ease.
		// For example, 0.5 becomes 0.25 and then about 0.146, or with inverse about 0.707 and then
		// about 0.803.
		float value = Mathf.Pow(ratio, 2);
		if (inverse && value > 0)
			value = Mathf.Sqrt(ratio);
		value = (1.0f - Mathf.Cos(value * Mathf.PI)) * 0.5f;
		return value;
	}
	
	public class Graph
	{
		private float m_elapsedTime;
		private float m_duration = 1.0f;
		private bool  m_isLoop = true;
		
		public Graph()
		{
		}
		
		public void Init(float duration, bool isLoop = true)
		{
			m_elapsedTime = 0;
			m_duration = duration;
			m_isLoop = isLoop;
			
			if (m_duration <= 0)
			{
				Debug.LogError("[ TIME.Graph ] ==== Error : m_duration = " + m_duration);
			}
		}
		
		public void Process(float deltaTime, OnCycleEnd onCycleEnd = null)
		{
			if (m_elapsedTime < m_duration)
			{
				// Time is capped at m_duration, so a non-looping graph stops advancing once it
				// ends and GetRatio stays at 1.
				m_elapsedTime = Mathf.Min(m_duration, m_elapsedTime + deltaTime);			
				if (m_duration > 0 && m_elapsedTime >= m_duration)
				{
					if (onCycleEnd != null)
						onCycleEnd();

					if (m_isLoop) 
					{
						// Elapsed time was capped at m_duration, so this yields 0 and any time
						// past the cycle end is dropped.
						m_elapsedTime = m_elapsedTime % m_duration;
					}
				}
			}
		}
		
		public float GetRatio()
		{
			return Mathf.Clamp01(m_elapsedTime / m_duration);
		}
		
		public float Sin(float min = 0, float max = 1)
		{
			float ratio = Mathf.Clamp01(m_elapsedTime / m_duration);
			return MATH.Sin(ratio, min, max);
		}
		
		public float Cos(float min = 0, float max = 1)
		{
			float ratio = Mathf.Clamp01(m_elapsedTime / m_duration);
			return MATH.Cos(ratio, min, max);
		}
	}
}
