/*
 * Fills this object's label from TEXT.Label by label_key at Start, after registering itself with
 * UI in Awake. A null lookup leaves the text unchanged and logs the key.
 */
using UnityEngine;

public class UI_Label : MonoBehaviour
{
	public string label_key = string.Empty;
	
	UILabel m_label;

	void Awake()
	{
		m_label = gameObject.GetComponent<UILabel>();
		UI.AppendLabel(this);
	}

	void Start()
	{
		Bind();
	}

	public void Bind()
	{
		string message = TEXT.Label[label_key];
		if (null != message)
		{
			m_label.text = message;
		}
		else
		{
			Debug.Log("==== Wrong key : " + label_key);
		}
	}
}
