/*
 * On Awake, multiplies local x scale by the screen width divided by UI.Aspect times the screen
 * height.
 */
using UnityEngine;

public class UI_Layout_HorzScale : MonoBehaviour 
{
	void Awake () 
	{
		float w = UI.Aspect * Screen.height;
		float wratio = Screen.width / w;
	
		Vector3 scale = transform.localScale;
		scale.x = scale.x * wratio;
		transform.localScale = scale;
	}
}
