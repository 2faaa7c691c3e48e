/*
 * Groups an audio source, its parent object and a clip list under one key name.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoiceSet  {
	public string keyName;
	public AudioSource source;
	public GameObject parent;
	
	public List<AudioClip> audioClip = new List<AudioClip>();
}
