/*
 * Shows PERF.fps on this object's label at Start and then about once a second. Update accumulates
 * frame time, and Bind resets it.
 */
using UnityEngine;

public class UI_FPS : MonoBehaviour 
{
	UILabel m_label;
	private float m_elapsedTime;

	void Awake()
	{
		m_label = gameObject.GetComponent<UILabel>();
	}

	void Start()
	{
        Bind();
	}

	void Update()
	{
        m_elapsedTime += Time.deltaTime;
		// The check is >=, and Bind resets to zero, so time over one second is dropped rather than
		// carried over.
		if (m_elapsedTime >= 1)
		{
			Bind();
		}
	}

    void Bind()
    {
        m_elapsedTime = 0f;
        m_label.text = "FPS : " + PERF.fps.ToString();
    }
}
