/*
 * Declares a fade callback that receives a ratio, and the four fade steps.
 */
using UnityEngine;

namespace FADE
{
	public delegate void DelegateOnFadeProcess( float ratio );

	enum STEP
	{
		Hide,
		FadeIn,
		Show,
		FadeOut,
	}
}
