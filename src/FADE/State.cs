/*
 * Tracks one fade as a step value and reports progress through callbacks. BeginFadeIn or
 * BeginFadeOut resets the timer and calls its callback once with 0. Each later Process call
 * advances time and passes a clamped ratio from 0 to 1, then switches to Show when a fade-in ends
 * or Hide when a fade-out ends. Init has to set the durations first, because the ratio divides by
 * them.
 */
using UnityEngine;

namespace FADE
{
	public class State
	{
		private				STEP						m_step;
		private 			DelegateOnFadeProcess		m_fadeInDelegate;
		private 			DelegateOnFadeProcess		m_fadeOutDelegate;
		
		private				float						m_elapsedTime;
		private				float						m_fadeInTime;
		private				float						m_fadeOutTime;
		
		public State()
		{
		}
		
		public void Init(float fadeIn, float fadeOut)
		{
			m_elapsedTime = 0.0f;
			m_fadeInTime = fadeIn;
			m_fadeOutTime = fadeOut;
		}
		
		public bool IsShow()
		{ 
			return m_step == STEP.Show;
		}
		
		public void BeginFadeIn(DelegateOnFadeProcess onFadeIn)
		{
			m_step = STEP.FadeIn;
			m_elapsedTime = 0;
			m_fadeInDelegate = onFadeIn;
			
			if (m_fadeInDelegate != null)
			{
				m_fadeInDelegate(0.0f);
			}
		}
		
		public void BeginFadeOut(DelegateOnFadeProcess onFadeOut)
		{
			m_step = STEP.FadeOut;
			m_elapsedTime = 0;
			m_fadeOutDelegate = onFadeOut;
			
			if (m_fadeOutDelegate != null)
			{
				m_fadeOutDelegate(0.0f);
			}
		}
		
		public void Process(float deltaTime)
		{
			if (m_step == STEP.FadeIn)
			{
				m_elapsedTime += deltaTime;
				// For example, 0.3 s elapsed of a 0.5 s fade gives a ratio of 0.6.
				float ratio = Mathf.Clamp01(m_elapsedTime / m_fadeInTime);
				if (m_fadeInDelegate != null)
				{
					m_fadeInDelegate(ratio);
				}
				
				// The callback receives ratio 1 before the step changes, so it always gets a final
				// full value.
				if (ratio >= 1)
				{
					m_step = STEP.Show;
				}
			}			
			else if (m_step == STEP.FadeOut)
			{
				m_elapsedTime += deltaTime;
				float ratio = Mathf.Clamp01(m_elapsedTime / m_fadeOutTime);
				
				if (m_fadeOutDelegate != null)
				{
					m_fadeOutDelegate(ratio);
				}
				
				if (ratio >= 1)
				{
					m_step = STEP.Hide;
				}
			}
		}
	}
}
