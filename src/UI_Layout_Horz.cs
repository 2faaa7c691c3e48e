/*
 * On Awake, multiplies local x by the screen width divided by UI.Aspect times the screen height.
 */
using UnityEngine;

public class UI_Layout_Horz : MonoBehaviour 
{
	void Awake () 
	{
		float w = UI.Aspect * Screen.height;
		float wratio = Screen.width / w;

		Vector3 lpos = transform.localPosition;
		lpos.x = lpos.x * wratio;
		transform.localPosition = lpos;
	}
}
