/*
 * Shows a damage number that pops in size. BindHitInfo writes the damage value into the child
 * label. Update then drives a scale bump over 0.3 s from the time the object starts updating.
 */
using UnityEngine;

public class UIEff_Damage : MonoBehaviour 
{
	float m_duration = 0.3f;

	UILabel   m_label_damage;

	float m_elapsedTime;
	Transform m_transform;
	HitInfo m_hitInfo;
	bool m_isInitialize;

	void Awake()
	{
		BindUI();
	}

	/// <summary>
	/// This is guarded by m_isInitialize, so it runs once whichever of Awake or BindHitInfo reaches
	/// it first. That lets BindHitInfo work even if it is called before Awake.
	/// </summary>
	void BindUI()
	{
		if (false == m_isInitialize)
		{
			m_isInitialize = true;

			m_transform   = transform;

			Transform t = m_transform.FindChild("_Group");

			m_label_damage   = t.FindChild("Label_Damage").GetComponent<UILabel>();
		}
	}

	public void DestroyObject()
	{
		Destroy(gameObject);
	}

	public void SetWorldPosition(Vector3 worldPosition)
	{
		m_transform.localPosition = CameraController.Instance.WorldToScreen(worldPosition);
	}

	public void BindHitInfo(HitInfo hitInfo)
	{
		BindUI();

		m_hitInfo = hitInfo;
		m_label_damage.text = string.Empty + m_hitInfo.damage;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		m_elapsedTime += dt;
		ProcessCritical();
	}

	void ProcessCritical()
	{
		float ratio = Mathf.Clamp01(m_elapsedTime / m_duration);

		// Scale goes 1 → 3 at the midpoint (0.15 s) → about 1 at 0.3 s. After that ratio stays
		// clamped at 1, so the scale stays near 1.
		float scale = 1 + 2 * Mathf.Sin(Mathf.PI * ratio);
		m_transform.localScale = Vector3.one * scale;
	}
}
