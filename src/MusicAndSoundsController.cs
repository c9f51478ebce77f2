/*
 * Plays sounds that other scripts request by setting public bool flags. Each frame, every set flag
 * is cleared and its clip played once on AudioSourceSounds at its own volume. In a frame where
 * isSoundWin is set, the dot flags wait for a later frame, while the button sound is handled on
 * its own. When the music source stops, a new background track is picked at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicAndSoundsController : MonoBehaviour
{
	public static MusicAndSoundsController instance;
	
	public AudioSource AudioSourceMusic;
	
	public AudioSource AudioSourceSounds;
	
	[SerializeField]
	private AudioClip SoundButton;
	
	[SerializeField]
	private AudioClip SoundInDot;
	
	[SerializeField]
	private AudioClip SoundInDotSpecial;
	
	[SerializeField]
	private AudioClip SoundOutDot;
	
	[SerializeField]
	private AudioClip SoundWin;
	
	[SerializeField]
	private List<AudioClip> MusicInGame;
	
	[HideInInspector]
	public bool isSoundWin;
	
	[HideInInspector]
	public bool isSoundInDot;
	
	[HideInInspector]
	public bool isSoundInDotSpecial;
	
	[HideInInspector]
	public bool isSoundOutDot;
	
	[HideInInspector]
	public bool isSoundButton;
	
	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (isSoundWin == true)
		{
			isSoundWin = false;
			// Volume is set on the shared source just before each PlayOneShot, so every request
			// carries its own level.
			AudioSourceSounds.volume = 0.8f;
			AudioSourceSounds.PlayOneShot(SoundWin);
		}
		else
		{
			if (isSoundInDot == true)
			{
				isSoundInDot = false;
				AudioSourceSounds.volume = 1;
				AudioSourceSounds.PlayOneShot(SoundInDot);
			}
			if (isSoundInDotSpecial == true)
			{
				isSoundInDotSpecial = false;
				AudioSourceSounds.volume = 0.8f;
				AudioSourceSounds.PlayOneShot(SoundInDotSpecial);
			}
			if (isSoundOutDot == true)
			{
				isSoundOutDot = false;
				AudioSourceSounds.volume = 1;
				AudioSourceSounds.PlayOneShot(SoundOutDot);
			}
		}
		
		if (isSoundButton == true)
		{
			isSoundButton = false;
			AudioSourceSounds.volume = 1;
			AudioSourceSounds.PlayOneShot(SoundButton);
		}
		
		if (AudioSourceMusic.isPlaying == false)
		{
			RandomMusicBG();
		}
	}
	
	/// <summary>
	/// Rerolls until the chosen clip's name differs from the current one, so a track does not
	/// repeat back to back. The loop is skipped with a single track or no previous clip, and an
	/// empty list makes MusicInGame[rd] throw.
	/// </summary>
	void RandomMusicBG()
	{
		int rd = Random.Range(0, MusicInGame.Count);
		while (MusicInGame.Count > 1 && AudioSourceMusic.clip != null && MusicInGame[rd].name == AudioSourceMusic.clip.name)
		{
			rd = Random.Range(0, MusicInGame.Count);
		}
		// The clip is assigned only so the next call can compare names; playback itself goes
		// through PlayOneShot.
		AudioSourceMusic.clip = MusicInGame[rd];
		AudioSourceMusic.volume = 0.8f;
		AudioSourceMusic.PlayOneShot(MusicInGame[rd]);
	}
}
