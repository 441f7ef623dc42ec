/*
 * Plays game-scene sound effects through the SoundManager base, looked up by EGameSceneSound.
 * Awake builds the lookup from the inspector clip list by matching each clip's name to an enum
 * member. Each play method then checks the SFX option and that the sound is mapped before passing
 * clip, volume and loop flag to SoundCanPlay. Instance finds the component in the scene on first
 * use, and OnDestroy stops loops and drops that cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
		
public class GameSceneSound : SoundManager {

	# region  Variable
	
	private static GameSceneSound __instance;	
	private Dictionary<EGameSceneSound, SFXClip> sfxClipDict;
	public AudioClip[] bgmList;

	public List<SFXClip> clipList;
	private int sfxCount;
	
	#endregion

	
	#region  Property
	
	public static GameSceneSound Instance
	{
		get 
		{
			if (__instance == null) 
			{
				// Searched only while the cache is empty; after OnDestroy nulls it, the next
				// access searches again.
				__instance = FindObjectOfType(typeof(GameSceneSound)) as GameSceneSound;
			}
			return __instance;
		}
	}
	
	#endregion
	
	#region  MonoBehaviour
	
	protected void Awake()
	{
		if (sfxClipDict == null)
		{
			sfxClipDict = new Dictionary<EGameSceneSound, SFXClip>();
			
			for (int i = 0; i < clipList.Count; ++i)
			{
				// Enum.Parse throws if a clip name is not an EGameSceneSound member and
				// Dictionary.Add throws on a repeated name, so clip names must be distinct enum
				// member names.
				EGameSceneSound t_sound = (EGameSceneSound) System.Enum.Parse(typeof(EGameSceneSound), clipList[i].name);
				sfxClipDict.Add(t_sound, clipList[i]);
			}
		}
	}
	
	public virtual void OnDestroy()
	{
		// Stops any looping playback of every mapped clip so nothing keeps sounding after the
		// component is gone.
		foreach (SFXClip sfxClip in sfxClipDict.Values)
		{
			StopLoopSFX(sfxClip.clip);
		}
		
		if (__instance != null && __instance == this)
		{	
			Destroy(__instance);
			__instance = null;
		}
	}
	
	#endregion
	
	#region Private
	
	private bool IsAllowedMultipleSFX()
	{
		if (playingClipHashSet.Count < 2)
		{
			return true;
		}
		
		return true;
	}
	
	#endregion
	
	
	#region Public
	
	/// <summary>
	/// Uses the caller's volume instead of the clip's configured one.
	/// </summary>
	public void PlaySoundNSetVolume(EGameSceneSound sound, float _volume)
	{
		if (OptionManager.Instance.SFX == false)
			return;
		
		if (IsAllowedMultipleSFX() == false) 
		{
			return;
		}
		
		if (sfxClipDict.ContainsKey (sound) == false) 
		{
			return;
		}

		SoundCanPlay(sfxClipDict[sound].clip, _volume,false);
	}
	public void PlaySound(EGameSceneSound sound)
	{

		if (OptionManager.Instance.SFX == false)
			return;
		
		if (IsAllowedMultipleSFX() == false) 
		{
			return;
		}
		
		if (sfxClipDict.ContainsKey (sound) == false) 
		{
			return;
		}
		
		SoundCanPlay(sfxClipDict[sound].clip, sfxClipDict[sound].volume,false);
	}
	
	public void PlaySound(EGameSceneSound sound, float delay)
	{
		// The checks run after the wait, so an SFX option changed during the delay is respected.
		StartCoroutine(DelayPlaySoundCoroutine(sound, delay));
	}
	
	/// <summary>
	/// Passes the loop flag through; looped sounds are stopped with StopSound or in OnDestroy.
	/// </summary>
	public void PlaySound(EGameSceneSound sound, bool loop)
	{
		if (OptionManager.Instance.SFX == false)
			return;
		
		if (sfxClipDict.ContainsKey (sound) == false) 
		{
			return;
		}
		
		SoundCanPlay(sfxClipDict[sound].clip, sfxClipDict[sound].volume, loop);
	}
	
	public void StopSound(EGameSceneSound sound)
	{
		if (OptionManager.Instance.SFX == false)
			return;
		
		if (sfxClipDict.ContainsKey (sound) == false) 
		{
			return;
		}
		
		StopLoopSFX(sfxClipDict[sound].clip);		
	}
	
	#endregion
	
	#region Coroutine
	
	private IEnumerator DelayPlaySoundCoroutine(object obj)
	{
		// Expects a dictionary with "sound" and "delay" keys; the delay must be a boxed float,
		// since unboxing a boxed double or int with a float cast throws.
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;
		EGameSceneSound sound = (EGameSceneSound)dict["sound"];
		float delay = (float)dict["delay"];
		yield return new WaitForSeconds(delay);
		
		if (OptionManager.Instance.SFX == false)
			yield break;
		
		if (IsAllowedMultipleSFX() == false) 
		{
			yield break;
		}
		
		if (sfxClipDict.ContainsKey (sound) == false) 
		{
			yield break;
		}
		
		
		SoundCanPlay(sfxClipDict[sound].clip, sfxClipDict[sound].volume,false);
	}
	
	private IEnumerator DelayPlaySoundCoroutine(EGameSceneSound sound, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if (OptionManager.Instance.SFX == false)
			yield break;
		
		if (IsAllowedMultipleSFX() == false) 
		{
			yield break;
		}
		
		if (sfxClipDict.ContainsKey (sound) == false) 
		{
			yield break;
		}

		SoundCanPlay(sfxClipDict[sound].clip, sfxClipDict[sound].volume,false);
	}
	
	#endregion
}
