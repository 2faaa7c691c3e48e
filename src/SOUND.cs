/*
 * Plays background music, sound effects and queued voice lines through AudioSource components
 * added to one object kept across scene loads. Init must run first: it creates that object,
 * registers two music tracks by key and loads the voice table from an XML resource. Process tracks
 * the music on/off setting, advances fade-out and cross-fade volumes, starts the next queued
 * voice, and destroys effect sources that have finished playing. The current track's volume is set
 * through SetCurrentBGMVolume as a ratio times m_volumeOffset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class SOUND
{
	public class BGMInfo
	{
		public string keyName;
		public string path;
		public AudioClip audioClip;
	}

	//--------------------------------------------------------------
	// static members

	static AudioSource m_bgmSource;
	static bool m_isEnableBGM = true;
	/// <summary>
	/// -1 means no track has been chosen yet; PlayCurrentBGM and CrossFadeBGM return early in that
	/// case.
	/// </summary>
	static int m_currentBgmIndex = -1;

	static float m_volume = 1.0f;
	/// <summary>
	/// Every music volume is multiplied by this, so a ratio of 1 plays at 0.4.
	/// </summary>
	static float m_volumeOffset = 0.4f;
	
	static bool m_isCrossFading = false;
	static float m_elapsedCrossFadeTime = 0.0f;
	/// <summary>
	/// Replaced by the time passed to each PlayBGM call that has a positive cross-fade time.
	/// </summary>
	static float m_crossFadeDuration = 0.5f;

	/// <summary>
	/// Playback position saved by PauseBGM and sought back to by ResumeBGM.
	/// </summary>
	static float m_bgmPauseTime = 0.0f;
	
	static bool m_isFadeOut = false;
	static float m_fadeOutDuration = 0f;
	static float m_elapsedFadeOutTime = 0.0f;

	/// <summary>
	/// The previous music source during a cross-fade; it is destroyed when the fade completes or
	/// when another cross-fade starts.
	/// </summary>
	static AudioSource m_fadeOutBGM = null;

	/// <summary>
	/// Voice sets waiting or playing; ProcessVoice works only on the entry at the head.
	/// </summary>
	static BetterList<VoiceSet> m_voiceInstList = new BetterList<VoiceSet>();

	/// <summary>
	/// Cache of clips keyed by resource path. A failed load is stored as null too, so the load is
	/// not retried.
	/// </summary>
	static private Dictionary<string, AudioClip> m_sound_clips = new Dictionary<string, AudioClip>();

	static GameObject m_soundObject = null;
	static BetterList<BGMInfo> m_bgmList = new BetterList<BGMInfo>();
	/// <summary>
	/// Effect sources created by PlaySound; they stay here until Process or EndScene destroys them.
	/// </summary>
	static BetterList<AudioSource> m_soundList = new BetterList<AudioSource>();

	static Dictionary<string, VoiceSet> m_voiceTable = new Dictionary<string, VoiceSet>();

	/// <summary>
	/// Last name given to PlayVoice(string, float). The same name twice in a row is skipped until a
	/// different one plays.
	/// </summary>
	static string m_last_voice = string.Empty;

	/// <summary>
	/// Must run before any music or effect call, because those calls add components to
	/// m_soundObject.
	/// </summary>
	public static void Init()
	{
		m_soundObject = new GameObject("_GlobalSoundObject");
		m_soundObject.AddComponent<SoundPlayer>();

		AddBGM("Lobby", "Sound/BGM/Lobby");
		AddBGM("Play", "Sound/BGM/Play");
		BindVoiceTable();
	}

	public static void AddBGM(string keyName, string path)
	{
		BGMInfo bgmInfo = new BGMInfo();
		bgmInfo.keyName = keyName;
		bgmInfo.path = path;
		m_bgmList.Add(bgmInfo);
	}

	public static void StartScene()
	{
	}

	public static void EndScene()
	{
		// Only effect sources are torn down here; the music sources and the voice queue are left
		// as they are.
		for (int i = 0; i < m_soundList.size; i++)
		{
			m_soundList[i].Stop();
			GameObject.Destroy(m_soundList[i]);
		}

		m_soundList.Clear();
	}

	static public void Process(float deltaTime)
	{
		CheckBGMOn();
		CheckFadeOutBGM(deltaTime);
		CheckCrossFade(deltaTime);
		ProcessVoice();
		// The index advances only when nothing is removed, because RemoveAt shifts the next entry
		// into slot i.
		for (int i = 0; i < m_soundList.size;)
		{
			if (m_soundList[i].isPlaying == false)
			{
				GameObject.Destroy(m_soundList[i]);
				m_soundList.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
	}

	public static void CheckBGMOn()
	{
		// Acts only when the setting differs from the cached flag, so each switch is handled once.
		// Turning music on restarts the current track from the beginning.
		if (m_isEnableBGM != CFG.SOUND.isEnableMusic)
		{
			m_isEnableBGM = CFG.SOUND.isEnableMusic;

			if (m_isEnableBGM)
			{
				PlayCurrentBGM();
			}
			else
			{
				if (m_bgmSource != null)
				{
					m_bgmSource.Stop();
				}
			}
		}
	}

	static void CheckFadeOutBGM(float deltaTime)
	{
		if (m_isFadeOut)
		{
			m_elapsedFadeOutTime += deltaTime;
			// With a 2 s fade, 0.5 s elapsed gives a volume of 0.75. At 2 s the volume reaches 0
			// and the flag clears. The ratio is then put back to 1 before the stop, so the next
			// track starts at full volume.
			float volume = 1.0f - Mathf.Clamp01(m_elapsedFadeOutTime/m_fadeOutDuration);
			if (volume <= 0)
				m_isFadeOut = false;

			if (m_bgmSource != null)
			{
				SetCurrentBGMVolume(volume);
				
				if (!m_isFadeOut)
				{
					SetCurrentBGMVolume(1.0f);
					m_bgmSource.Stop();
				}
			}
		}
	}

	static void CheckCrossFade(float deltaTime)
	{
		if (m_isCrossFading)
		{
			m_elapsedCrossFadeTime += deltaTime;

			// With a 0.5 s fade and 0.2 s elapsed, the ratio is 0.4. The old track plays at 0.6 ×
			// 0.4 = 0.24 and the new one at 0.4 × 0.4 = 0.16.
			float ratio = Mathf.Clamp01(m_elapsedCrossFadeTime / m_crossFadeDuration);

			if (m_fadeOutBGM != null)
			{
				m_fadeOutBGM.volume = (1.0f - ratio) * m_volumeOffset;
			}

			SetCurrentBGMVolume(ratio);

			if (ratio >= 1.0f)
			{
				m_isCrossFading = false;
				if (m_fadeOutBGM != null)
				{
					GameObject.Destroy(m_fadeOutBGM);
					m_fadeOutBGM = null;
				}
			}
		}
	}

	/// <summary>
	/// Without a current source nothing changes, including the stored ratio.
	/// </summary>
	public static void SetCurrentBGMVolume(float volumeRatio)
	{
		if (m_bgmSource != null)
		{
			m_volume = volumeRatio;
			m_bgmSource.volume = m_volume * m_volumeOffset;
		}
	}

	public static void PlayBGM(string keyName, float crossfade_time = 0.0f)
	{
		// An unknown key is ignored.
		for (int i = 0; i < m_bgmList.size; ++i)
		{
			if (m_bgmList[i].keyName == keyName)
			{
				PlayBGM(i, crossfade_time);
				break;
			}
		}
	}

	/// <summary>
	/// Asking for the index already playing does nothing; a stopped one starts again. While music
	/// is disabled only the index is recorded, so CheckBGMOn can start it later.
	/// </summary>
	public static void PlayBGM(int index, float crossfade_time)
	{
		if (m_currentBgmIndex != index || m_bgmSource == null || !m_bgmSource.isPlaying)
		{
			m_currentBgmIndex = index;

			if (m_isEnableBGM)
			{
				// A positive time replaces the stored cross-fade duration. Zero or less plays at
				// once with the stored volume ratio.
				if (crossfade_time > 0.0f)
				{
					m_crossFadeDuration = crossfade_time;
					CrossFadeBGM();
				}
				else
				{
					PlayCurrentBGM();
				}
			}
		}
	}

	/// <summary>
	/// The current source becomes the fade-out source and a new AudioSource plays the new track
	/// from volume 0. Any source that was still fading out is destroyed first, so no more than two
	/// tracks overlap.
	/// </summary>
	static void CrossFadeBGM()
	{
		if (m_currentBgmIndex == -1)
			return;
		
		m_isCrossFading = true;
		m_elapsedCrossFadeTime = 0.0f;

		BGMInfo bgmInfo = m_bgmList[m_currentBgmIndex];
		// Music clips are loaded again on every start rather than taken from the effect clip
		// cache.
		bgmInfo.audioClip = Resources.Load(bgmInfo.path) as AudioClip;

		// stop fading.
		if (m_fadeOutBGM != null)
		{
			GameObject.Destroy(m_fadeOutBGM);
			m_fadeOutBGM = null;
		}

		// set fading bgm
		if (m_bgmSource != null)
		{
			m_fadeOutBGM = m_bgmSource;
			m_bgmSource = null;
		}

		// create new audio source
		if (m_bgmSource == null)
		{
			m_bgmSource = m_soundObject.AddComponent<AudioSource>();
		}

		m_bgmSource.clip = bgmInfo.audioClip;
		// The new track starts silent and CheckCrossFade raises it. With no previous source there
		// is nothing to fade out, but the new track still fades in.
		SetCurrentBGMVolume(0.0f);
		m_bgmSource.loop = true;

		m_bgmSource.Play();
	}

	static void PlayCurrentBGM(bool isResume = false)
	{
		if (m_currentBgmIndex == -1)
			return;

		BGMInfo bgmInfo = m_bgmList[m_currentBgmIndex];
		bgmInfo.audioClip = Resources.Load(bgmInfo.path) as AudioClip;

		if (m_bgmSource == null)
		{
			m_bgmSource = m_soundObject.AddComponent<AudioSource>();
		}

		m_bgmSource.clip = bgmInfo.audioClip;
		// Reapplies the stored ratio rather than resetting it to full.
		SetCurrentBGMVolume(m_volume);
		m_bgmSource.loop = true;
		m_bgmSource.Play();

		// The seek happens after Play. Without isResume the track restarts at zero.
		if (isResume)
		{
			m_bgmSource.time = m_bgmPauseTime;
		}
	}
	
	public static void PauseBGM()
	{
		if (m_bgmSource != null)
		{
			m_bgmSource.Pause();
			// The time is read after pausing, so ResumeBGM can seek back to it.
			m_bgmPauseTime = m_bgmSource.time;
		}
	}

	public static void ResumeBGM()
	{
		// While music is disabled nothing restarts, and the saved position is kept.
		if (m_isEnableBGM)
			PlayCurrentBGM(true);
	}
	
	public static void StopBGM()
	{
		if(m_bgmSource != null)
		{
			m_bgmSource.Stop();
		}
	}

	public static void FadeOutBGM(float fadeOutTime)
	{
		// Only sets the flags; Process lowers the volume and finally stops the source. The volume
		// is computed as 1 minus elapsed over this time, so each fade starts at full ratio.
		m_isFadeOut = true;
		m_fadeOutDuration = fadeOutTime;
		m_elapsedFadeOutTime = 0.0f;
	}

	public static void PauseAllSound()
	{
		for (int i = 0; i < m_soundList.size; ++i)
		{
			m_soundList[i].Pause();
		}
	}

	public static void ResumeAllSound()
	{
		for (int i = 0; i < m_soundList.size; ++i)
		{
			m_soundList[i].Play();
		}
	}

	public static AudioSource PlayVoice(string name, float volume = 2.0f)
	{
		// Returns null for a repeat of the previous name, even if that clip finished long ago.
		if(m_last_voice == name)
			return null;

		m_last_voice = name;
		return PlaySound("Sound/Voice/" + name, volume);
	}

	private static AudioClip GetSoundClip(string path)
	{
		if (m_sound_clips.ContainsKey(path))
			return m_sound_clips[path];
		else
		{
			AudioClip clip = Resources.Load(path) as AudioClip;
			m_sound_clips.Add(path, clip);
			return clip;
		}
	}

	static public AudioSource PlaySound(string soundPath, float volume = 0.75f, bool loop = false, GameObject parentObject = null)
	{
		AudioClip clip = GetSoundClip(soundPath);
        return PlaySound(clip, volume, loop, parentObject);
	}

	static public AudioSource PlaySoundDelayed(string soundPath, float volume = 0.5f, bool loop = false, GameObject parentObject = null, float delay = 0.0f)
	{
		AudioClip clip = GetSoundClip(soundPath);
		return PlaySound(clip, volume, loop, parentObject, delay);
	}

	/// <summary>
	/// The caller does not own the returned source: Process destroys it once it stops playing, and
	/// EndScene stops and destroys it.
	/// </summary>
	static public AudioSource PlaySound(AudioClip soundClip, float volume, bool loop = false, GameObject parentObject = null, float delay = 0)
	{
		// With effects disabled nothing is created and null is returned.
		if (!CFG.SOUND.isEnableSound)
			return null;

		AudioSource source = null;
		if (soundClip != null)
		{
			// Sources go on the global object unless a parent is given. Either way, only the
			// component is destroyed later, not the parent.
			if (parentObject == null)
			{
				parentObject = m_soundObject;
			}

			source = parentObject.AddComponent<AudioSource>();
			source.clip = soundClip;
			source.loop = loop;
			source.volume = volume;

			if(delay == 0.0f)
				source.Play();
			else
				source.PlayDelayed(delay);

			m_soundList.Add(source);
		}

		return source;
	}

	static void ProcessVoice()
	{
		// Each call handles only the head of the queue. Finished entries are removed and the loop
		// goes on, a playing entry stops the loop, and an unstarted entry gets a random clip and
		// then stops the loop.
		for (int i = 0; i < m_voiceInstList.size; i++)
		{
			VoiceSet voiceInfo = m_voiceInstList[i];
			if (voiceInfo.source != null)
			{
				if (!voiceInfo.source.isPlaying)
				{
					// i-- keeps the index on the entry that slid into the removed slot.
					m_voiceInstList.RemoveAt(i--);
				}
				else
				{
					break;
				}
			}
			else
			{
				// Count is at least one, because PlayVoice queues only sets with a clip list and
				// lists are created only when a clip is added.
				int count = voiceInfo.audioClip.Count;
				// The upper bound is exclusive: with 3 clips the index is 0, 1 or 2.
				int index = UnityEngine.Random.Range(0, count);
				if (count > 0)
				{
					AudioClip audioClip = voiceInfo.audioClip[index];
					// If effects are disabled, PlaySound returns null, so the entry stays at the
					// head and is tried again on the next Process.
					voiceInfo.source = PlaySound(audioClip, 1.0f, false, voiceInfo.parent);
				}

				break;
			}
		}
	}

	public static void PlayVoice(string voiceType, GameObject parent)
	{
		if (!CFG.SOUND.isEnableVoice)
			return;

		VoiceSet voice;
		if (m_voiceTable.TryGetValue(voiceType, out voice) == true)
		{
			// The table and the queue share the same VoiceSet objects, so a type already waiting
			// or playing is not queued again.
			foreach (VoiceSet voiceInfo in m_voiceInstList)
			{
				if (voiceInfo == voice)
					return;
			}
			
			// A type whose clips all failed to load has a null list and is never queued.
			if (voice.audioClip != null)
			{
				// Clearing the source makes ProcessVoice treat the entry as not yet started.
				voice.source = null;
				voice.parent = parent;
				m_voiceInstList.Add(voice);
			}
		}
	}

	static void BindVoiceTable()
	{
		m_voiceTable.Clear();
		
		string path = "Xml/voice_table";
		TextAsset text_asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
		string data = text_asset.text;
		XMLParser Parser = new XMLParser(data);
		XMLElement Doc = Parser.Parse();
		XMLElement root = Doc.FindChildren("Voice_table");
		
		List<XMLElement> voice_table = root.FindChildrens("Voice");
		
		VoiceSet newVoice;
		XMLElement item;
		for (int i = 0; i < voice_table.Count; i++)
		{
			item = voice_table[i];
			
			newVoice = new VoiceSet();
			newVoice.keyName = item.GetAttribute("keyName");
			newVoice.source = null;
			
			// Reads up to five attributes, prefix1 to prefix5. Missing attributes and clips that
			// fail to load are skipped.
			for (int j = 0; j < 5; j++)
			{
				string key = "prefix" + (j+1);
				if (item.IsExistAttribute(key))
				{
					string file = item.GetAttribute(key);
					
					string voice_path = "Sound/Voice/" + file;
					AudioClip audioClip = Resources.Load(voice_path) as AudioClip;
					if (audioClip != null)
					{
						if (newVoice.audioClip == null)
						{
							newVoice.audioClip = new List<AudioClip>();
						}
						
						newVoice.audioClip.Add(audioClip);
					}
				}
			}
			
			// keyName must be unique in the XML, because Dictionary.Add throws on a duplicate key.
			m_voiceTable.Add(newVoice.keyName, newVoice);
		}
	}
}
