/*
 * Cycles a colour back and forth between color_1 and color_2 each frame and writes it to whichever
 * of the two label references is assigned.
 */
using UnityEngine;

public class UIEff_Blink : MonoBehaviour
{
	public float frequency = 1;

	public Color color_1 = Color.black;
	public Color color_2 = Color.white;

	public UILabel target_label;
	public UILabel target_sprite;

	float m_elapsed_time;

	void Update()
	{
		float dt = Time.deltaTime;

		m_elapsed_time += dt;

		// The sine is remapped from -1..1 to 0..1, so at frequency 1 the colour starts midway,
		// reaches color_2 at 0.25 s, color_1 at 0.75 s and repeats every second.
		float value = Mathf.Sin(m_elapsed_time * Mathf.PI * 2 * frequency) * 0.5f + 0.5f; 
		Color current_color = Color.Lerp(color_1, color_2, value);
		if (target_label != null)
			target_label.color = current_color;

		if (target_sprite != null)
			target_sprite.color = current_color;
	}
}
