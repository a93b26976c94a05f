/*
 * Plays and stops background music and sound effects through static methods that act on one scene
 * instance, set in Awake. The instance's inspector arrays BGMs and SFXs are indexed by IDs that
 * callers pass in. Static play calls return quietly when no instance exists or when the saved BGM
 * or SFX setting is off. The last index played in each array is remembered so the next play can
 * stop it first. The instance methods instead find an AudioSource by GameObject name on every
 * call.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	private static AudioManager s_instance = null;
	public AudioSource[] BGMs;
	public AudioSource[] SFXs;
	
	/// <summary>
	/// Index of the last BGM passed to playBGM; it starts at 0, so the first playBGM checks element
	/// 0 before switching.
	/// </summary>
	private int m_currBgmIdx;
	/// <summary>
	/// Index of the last SFX passed to playSFX; it also starts at 0 and is only read when the
	/// caller asks to stop the previous effect.
	/// </summary>
	private int m_currSfxIdx;
	/// <summary>
	/// Play the bgm based on ID
	/// </summary>
	/// <param name="p_bgmId">background index</param>
	public static void playBGM(int p_bgmId){

		//Check if BGM is enabled
		if (!SaveManager.getSaveDataManager().getIsBgmEnabled())
			return;

		//Check if we're running in editor
		if (s_instance == null)
			return;
		
		//Check if the background music array is empty
		if (s_instance.BGMs.Length <= 0)
			return;

		//Stop current BGM if it's playing
		if (s_instance.BGMs[s_instance.m_currBgmIdx].isPlaying){
			// Only one BGM plays at a time: the previous track is stopped before the index moves
			// to the new one.
			s_instance.BGMs[s_instance.m_currBgmIdx].Stop();
		}

		//Update current BGM
		s_instance.m_currBgmIdx = p_bgmId;

		//Set Loop to TRUE
		s_instance.BGMs[s_instance.m_currBgmIdx].loop = true;
				
		//Play the audio
		s_instance.BGMs[s_instance.m_currBgmIdx].Play();

	}

	/// <summary>
	/// Stops the remembered track and leaves m_currBgmIdx as it is, so a later stop acts on the
	/// same element.
	/// </summary>
	public static void stopBGM(){
		if (s_instance == null)
			return;
		s_instance.BGMs[s_instance.m_currBgmIdx].Stop();
	}
	
	/// <summary>
	/// Stops a track by index without changing m_currBgmIdx, so the next playBGM still checks the
	/// remembered track.
	/// </summary>
	public static void stopBGM(int p_bgmId){
		if (s_instance == null)
			return;
		s_instance.BGMs[p_bgmId].Stop();
	}
	
	public static void stopCurrentBGM(){
		if (s_instance == null)
			return;
		s_instance.BGMs[s_instance.m_currBgmIdx].Stop();
	}
	/// <summary>
	/// Play SFX based on ID
	/// </summary>
	/// <param name="p_sfxId">SFX ID</param>
	/// <param name="p_isStoppingPrevSfx">If set to <c>true</c> stop previous sfx.</param>
	/// <param name="p_isLooping">If set to <c>true</c> SFX will loop.</param>
	public static void playSFX(int p_sfxId, bool p_isStoppingPrevSfx = false, bool p_isLooping = false){
		
		//Check if SFX is enabled
		if (!SaveManager.getSaveDataManager().getIsSfxEnabled())
			return;

		//Check if we're running in editor
		if (s_instance == null)
			return;

		//Check if the sfx array is empty
		if (s_instance.SFXs.Length <= 0)
			return;

		//Stop SFX if it's playing
		if (p_isStoppingPrevSfx && s_instance.SFXs[s_instance.m_currSfxIdx].isPlaying){
			// Unlike BGM, the previous SFX is stopped only when the caller asks, so effects
			// overlap by default.
			s_instance.SFXs[s_instance.m_currSfxIdx].Stop();
		}
		
		//Update current SFX
		s_instance.m_currSfxIdx = p_sfxId;

		//Set sfx looping
		s_instance.SFXs[s_instance.m_currSfxIdx].loop = p_isLooping;

		//Play the audio
		s_instance.SFXs[s_instance.m_currSfxIdx].Play();

	}
	/// <summary>
	/// Stops the sfx with the given ID
	/// </summary>
	/// <param name="p_sfxID">SFX ID</param>
	public static void stopSfx(int p_sfxID){
		if(s_instance.SFXs[p_sfxID].isPlaying){
			s_instance.SFXs[p_sfxID].Stop();
		}
	}
	/// <summary>
	/// Stops all sfx playing
	/// </summary>
	public static void stopAllSfx(){
		for (int i = 0; i < s_instance.SFXs.Length; i++) {
			s_instance.SFXs[i].Stop();
		}
	}
	/// <summary>
	/// The first AudioManager to wake becomes the shared instance, and the GameObject of any later
	/// duplicate is destroyed.
	/// </summary>
	public void Awake(){
		if (s_instance == null){
			s_instance = this;
		}else if (s_instance != this){
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// The object is looked up by name on every call and must carry an AudioSource. The saved BGM
	/// setting is not read on this path.
	/// </summary>
	public void playBGMByName(string p_gameObjName, bool p_isLooping){
		AudioSource soundSource = GameObject.Find(p_gameObjName).GetComponent<AudioSource>();
		soundSource.loop = p_isLooping;
		soundSource.Play();
	}

	public void stopBGMByName(string p_gameObjName){
		AudioSource soundSource = GameObject.Find(p_gameObjName).GetComponent<AudioSource>();
		soundSource.Stop();
	}

	private void playSfxByAudioSource(AudioSource p_audioSrc){
		p_audioSrc.Play();
	}
	public void playSfxByName(string p_gameObjName){
		AudioSource soundSource = GameObject.Find(p_gameObjName).GetComponent<AudioSource>();
		soundSource.Play();
	}

	public void stopSfxByName(string p_gameObjName){
		AudioSource soundSource = GameObject.Find(p_gameObjName).GetComponent<AudioSource>();
		soundSource.Stop();
	}

	public bool getIsSfxPlayingByName(string p_gameObjName){
		AudioSource soundSource = GameObject.Find(p_gameObjName).GetComponent<AudioSource>();
		return soundSource.isPlaying;
	}
}
