/*
 * Plays the game's music and sound effects through AudioSources that Start adds to this
 * GameObject, one per effect plus a main and a pause music source. Start must have run before any
 * Play method, since most use their source without a null check. PlayMusic swaps the looping main
 * track. Its four-argument form can play a clip once and then return to track 0 at the position
 * saved from before. A name-keyed registry lets other code pause and resume its own sources
 * together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LANROREX_Sound : MonoBehaviour 
{
	public AudioClip[] acMusics;
	private AudioSource asMusic;
	private AudioSource asMusicPause;
	
	public AudioClip acButtonSound;
	private AudioSource asButton;
	
	public AudioClip acCombo;
	private AudioSource asCombo;
	
	
	public AudioClip acCountDown0;
	public AudioClip acCountDownGo;
	private AudioSource asCountDown;

	public AudioClip acBonus;
	public AudioClip acMalus;
	private AudioSource asBonus;
	private AudioSource asMalus;

	/// <summary>
	/// Sources registered by name for PauseSounds; the second table records which ones were
	/// actually paused.
	/// </summary>
	public Hashtable alCurrentSoundToPause;
		public Hashtable alCurrentSoundPaused;
	
	public AudioClip acMoneyClip;
	private AudioSource asMoney;
	
	public AudioClip acBonusSlowClip;
	private AudioSource asBonusSlow;
	
	public AudioClip acBonusExplodeClip;
	private AudioSource asBonusExplode;
	
	public AudioClip acBonusChoke;
	private AudioSource asBonusChoke;
	
	public AudioClip acBonusInvincible;
	private AudioSource asBonusInvincible;

	private AudioSource asPalet;
	private AudioSource asPaletPlayer;
	
	/// <summary>
	/// Delay before the main track returns, taken from the one-shot clip's length.
	/// </summary>
	private float fTimerMusicAfter;
	/// <summary>
	/// Playback position of the previous track, captured before a one-shot clip replaces it.
	/// </summary>
	private float fPauseTime;
	
	private int iCurMusicPlaying;


	// Use this for initialization
	void Start () 
	{

		// Music Generale
		asMusic = gameObject.AddComponent<AudioSource>();
		asMusic.volume = 1;
		asMusic.playOnAwake = false;
		asMusic.loop = true;
		
		asMusicPause = gameObject.AddComponent<AudioSource>();
		asMusicPause.volume = 1;
		asMusicPause.playOnAwake = false;
		asMusicPause.loop = true;
		
		
		// UI
		asMoney = gameObject.AddComponent<AudioSource>();
		asMoney.volume = 0.6f;
		asMoney.playOnAwake = false;
		asMoney.clip = acMoneyClip;
		
		asCombo = gameObject.AddComponent<AudioSource>();
		asCombo.volume = 1;
		asCombo.playOnAwake = false;
		asCombo.clip = acCombo;
		
		asBonusSlow = gameObject.AddComponent<AudioSource>();
		asBonusSlow.volume = 1;
		asBonusSlow.playOnAwake = false;
		asBonusSlow.clip = acBonusSlowClip;
		
		asBonusExplode = gameObject.AddComponent<AudioSource>();
		asBonusExplode.volume = 1;
		asBonusExplode.playOnAwake = false;
		asBonusExplode.clip = acBonusExplodeClip;
		
		asBonusInvincible = gameObject.AddComponent<AudioSource>();
		asBonusInvincible.volume = 1;
		asBonusInvincible.playOnAwake = false;
		asBonusInvincible.clip = acBonusInvincible;
		
		asBonusChoke = gameObject.AddComponent<AudioSource>();
		asBonusChoke.volume = 1;
		asBonusChoke.playOnAwake = false;
		asBonusChoke.clip = acBonusChoke;
		
		alCurrentSoundToPause = new Hashtable();
		alCurrentSoundPaused = new Hashtable();
		
		asButton = gameObject.AddComponent<AudioSource>();
		asButton.clip = acButtonSound;
		asButton.playOnAwake = false;
		
		asCountDown = gameObject.AddComponent<AudioSource>();
		asCountDown.volume = 0.5f;
		asCountDown.clip = acCountDown0;
		asCountDown.playOnAwake = false;

		asBonus = gameObject.AddComponent<AudioSource>();
		asBonus.clip = acBonus;
		asBonus.playOnAwake = false;

		asMalus = gameObject.AddComponent<AudioSource>();
		asMalus.clip = acMalus;
		asMalus.playOnAwake = false;
		
		// Track 0 starts as soon as the sources exist, which requires acMusics to contain at least
		// one clip.
		PlayMusic(0, 0.7f);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void PlayMoney()
	{
		if(asMoney != null)
		{
			// Stopping first restarts the clip when it is already playing.
			asMoney.Stop();
			asMoney.Play();
		}
	}
	
	public void CreateSoundsForPaletGame(bool _b)
	{
		if(_b)
		{
			asPaletPlayer = gameObject.AddComponent<AudioSource>();
			asPaletPlayer.volume = 0.65f;
			asPaletPlayer.playOnAwake = false;
			asPaletPlayer.loop = false;
			// Both palet sources share one clip loaded from Resources. They exist only between
			// calls with true and false.
			asPaletPlayer.clip = Resources.Load("Sound/BoingPaletPlayer") as AudioClip;
			asPalet = gameObject.AddComponent<AudioSource>();
			asPalet.clip = asPaletPlayer.clip;
		}
		else
		{
			Destroy(asPaletPlayer);
			Destroy(asPalet);
		}
	}
	
	public void PlayPaletBoing()
	{
		asPalet.Play();
	}
	
	public void PlayPaletBoingPlayer()
	{
		asPaletPlayer.Play();
	}
	
	public void PlayCombo()
	{
		asCombo.Play();
	}
	
	public void PlayBonusSlow()
	{
		asBonusSlow.Play();
	}
	
	public void PlayBonusInvincible()
	{
		asBonusInvincible.Play();
	}
	
	public void PlayBonusExplode()
	{
		asBonusExplode.Play();
	}
	
	public void PlayBonusChoke()
	{
		asBonusChoke.Play();
	}
	
	public void PlayMusicPause(bool _b)
	{
		if(_b)
		{
			asMusic.Pause();
			
			// Uses index 8, so acMusics needs at least nine clips.
			asMusicPause.clip = acMusics[8];
			asMusicPause.volume = 1;
			asMusicPause.loop = true;
			asMusicPause.Play();
		}
		else
		{
			asMusicPause.Stop();
			asMusic.Play();
		}
	}
	
	public void PlayMusic(int _iIndice, float _fVolume)
	{
		iCurMusicPlaying = _iIndice;
		
		asMusic.Stop();
		asMusic.clip = acMusics[_iIndice];
		asMusic.volume = _fVolume;
		asMusic.loop = true;
		asMusic.Play();
	}
	
	public void PauseMusic(bool _bPause)
	{
		if(_bPause) asMusic.Pause();
		else asMusic.Play();
	}
	
	public void SlowMusic(float _fPitch)
	{
		asMusic.pitch = _fPitch;
	}
	
	public void PlayMusic(int _iIndice, float _fVolume, bool _bLoop)
	{
		iCurMusicPlaying = _iIndice;
		
		asMusic.Stop();
		asMusic.clip = acMusics[_iIndice];
		asMusic.volume = _fVolume;
		asMusic.loop = _bLoop;
		asMusic.Play();
	}
	
	public void PlayMusic(int _iIndice, float _fVolume, bool _bLoop, bool _bPlayMusicAfter)
	{
		iCurMusicPlaying = _iIndice;
		
		// Saved before the clip changes so DelayPlayMusicAfter can seek back to it.
		fPauseTime = asMusic.time;
		
		// Cancels a pending return to the main track, so only the latest one-shot clip schedules
		// one. This works because the coroutine is started by its string name.
		StopCoroutine("DelayPlayMusicAfter");
		
		asMusic.Stop();
		asMusic.clip = acMusics[_iIndice];
		asMusic.volume = _fVolume;
		asMusic.loop = _bLoop;
		asMusic.Play();
		
		if(_bPlayMusicAfter)
		{
			fTimerMusicAfter = asMusic.clip.length;
			StartCoroutine("DelayPlayMusicAfter");
		}
	}
	
	IEnumerator DelayPlayMusicAfter()
	{
		yield return new WaitForSeconds(fTimerMusicAfter);
		PlayMusic(0, 0.45f);
		// The seek happens after PlayMusic starts track 0. For example, music at 42 s interrupted
		// by a 3 s clip restarts at 42 s after 3 s.
		asMusic.time = fPauseTime;
	}
	
	public void PlaySoundCountDown(int iCount)
	{
		// A count of 0 plays the go clip; any other value plays the tick clip.
		if(iCount == 0)	asCountDown.clip = acCountDownGo;
		else	asCountDown.clip = acCountDown0;
		
		asCountDown.Stop();
		asCountDown.Play();
	}
	
	public void PlayBonus()
	{
		asBonus.Stop();
		asBonus.clip = acBonus;
		asBonus.Play();
	}
	
	public void PlayMalus()
	{
		asMalus.Stop();
		asMalus.clip = acMalus;
		asMalus.Play();
	}
	
	public void AddSoundPausable(string _sSoundName, AudioSource _au)
	{
		// Hashtable.Add throws if the name is already registered.
		alCurrentSoundToPause.Add(_sSoundName, _au);
	}
	
	public void DeleteSoundPausable(string _sSoundName)
	{
		alCurrentSoundToPause.Remove(_sSoundName);
	}
	
	public void PauseSounds(bool _b)
	{
		// Pause : Save all current sounds played and pause them
		if(_b)
		{
				// Each pause rebuilds the list, so a resume replays only sources that were playing
				// at the last pause.
				alCurrentSoundPaused.Clear();
			
			foreach(DictionaryEntry entry in alCurrentSoundToPause)
			{
				if(entry.Value != null)
				{
					AudioSource au = ((AudioSource)entry.Value);
					if(au.isPlaying)
					{
						au.Pause();
						alCurrentSoundPaused.Add(entry.Key, entry.Value);
					}
				}
			}
		}
		// Resume : Play all saved sounds
		else
		{
			foreach(DictionaryEntry entry in alCurrentSoundPaused)
			{
				if(entry.Value != null)
				{
					((AudioSource)entry.Value).Play();
				}
			}
		}
		
		
	}
	
	public void PlaySoundButton()
	{
		asButton.Stop();
		asButton.Play();
	}
	
	
}
