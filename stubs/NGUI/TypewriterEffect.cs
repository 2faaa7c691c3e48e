// Stand-in for NGUI's TypewriterEffect: shows the text of its label a character at a time (charsPerSecond, real time);
// when all of it is shown it calls its onFinished method. A new text set on the label starts it over.
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;

	/// <summary>onFinished as the prefab wires it: the component and the name of its public method that is called when
	/// the whole text is shown (UIEvent_BeginStage.OnFinished).</summary>
	public MonoBehaviour onFinishedTarget;
	public string onFinishedMethod;

	UILabel m_label;
	string m_fullText;
	string m_shown;
	float m_startTime;
	bool m_finished;

	void Awake()
	{
		m_label = GetComponent<UILabel>();
	}

	/// <summary>Runs every frame, and at once where the game invokes it after setting the text.</summary>
	void Update()
	{
		if (m_label.text != m_shown)
		{
			m_fullText = m_label.text;
			m_startTime = Time.realtimeSinceStartup;
			m_finished = false;
		}
		if (m_finished)
			return;
		int count = Mathf.Min(m_fullText.Length, Mathf.FloorToInt((Time.realtimeSinceStartup - m_startTime) * charsPerSecond));
		m_shown = m_fullText.Substring(0, count);
		m_label.text = m_shown;
		if (count == m_fullText.Length)
		{
			m_finished = true;
			if (onFinishedTarget != null && !string.IsNullOrEmpty(onFinishedMethod))
				((System.Action)System.Delegate.CreateDelegate(typeof(System.Action), onFinishedTarget, onFinishedMethod))();
		}
	}
}
