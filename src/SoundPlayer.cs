using UnityEngine;

/// <summary>
/// Created by SOUND.Init on the global sound object, so that object and its AudioSources survive
/// scene loads.
/// </summary>
public class SoundPlayer : MonoBehaviour 
{	
	void Start() 
	{
		// start는 한번만 불림
		DontDestroyOnLoad(this);
	}
}
