/*
 * Plays and fades the game's audio on four AudioSources, for a music loop, effects, an engine and
 * a minigun, which the Add methods create on cameraRef when missing. Volume levels and on/off
 * switches are static, so settings code can change them without an instance, and Update copies
 * them onto the sources on each frame where no fade or mute is active. A fade is requested by
 * setting a flag, and Update advances it one step per frame until FadeOutSound or FadeInSound
 * clears that flag.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public static float fxVolume;
	private static float musicVolume;

	public static float maxMusicVolume = 1;
	public static float maxFxVolume = 1f;

	public static bool fxOn;
	public static bool musicOn;

	/// <summary>
	/// Every lazily created AudioSource is added to this object, so it must be set through
	/// SetCamera or the Inspector before an Add method meets a missing source.
	/// </summary>
	public GameObject cameraRef;
	
	public AudioClip[] carHitSound;
	public AudioClip[] obstacleHitSound;
	public AudioClip[] changeSideSound;
	public AudioClip coinPickSound;
	public AudioClip healthPickSound;
	public AudioClip timePickSound;
	
	public AudioSource loopAudioSource;
	public AudioSource fxAudioSource;
	public AudioSource engineAudioSource;
	public AudioSource minigunAudioSource;
	
	public float fadeInTime;
	public float fadeOutTime;

	private bool fadeOutLoop = false;
	private bool fadeIn = false;
	
	/// <summary>
	/// Holds the clip loaded last by AddLoopSound, AddEngineSound or AddMinigunSound;
	/// StartLoopSound plays whatever this holds, including when Update starts a pending loop after
	/// a fade-out.
	/// </summary>
	private Object soundName;
	private float maxVolume;
	private bool fadeOutComplete = false;
	private bool startNewLoop = false;
	
	private bool stopAllSounds = false;
	private bool fadeOutFx = false;
	/// <summary>
	/// Cleared by StopSoundsWithFade so AddFxSound plays nothing, and set again as soon as any
	/// FadeOutSound call finishes a source.
	/// </summary>
	private bool canStartSound;
	private bool fadeOutEngine = false;
	
	// Use this for initialization
	void Start () 
	{
		canStartSound = true;
		// Overwrites any Inspector values: at 0.5 a fade moves the volume by 2 per second, so a
		// fade-out from 1 reaches the 0.1 stop threshold after about 0.45 s.
		fadeInTime = 0.5f;
		fadeOutTime = 0.5f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(fadeOutLoop)
		{
			FadeOutSound(loopAudioSource, fadeOutTime);
		}

		if(fadeOutFx)
		{
			FadeOutSound(fxAudioSource, fadeOutTime);
		}
		
		if(fadeOutEngine)
		{
			FadeOutSound(engineAudioSource, fadeOutTime);
		}

		if(fadeIn)
		{
			FadeInSound(loopAudioSource, fadeInTime);
		}
		
		// Reached once the loop's fade-out has stopped it at volume 0; the new clip starts at that
		// level and rises through FadeInSound from the next frame.
		if(fadeOutComplete && startNewLoop)
		{
			fadeOutComplete = false;
			startNewLoop = false;
			fadeIn = true;
			StartLoopSound();
		}
		// Skipped during fades and mutes so they are not undone; because it runs on every other
		// frame, the per-call volume scale that AddLoopSound and AddFxSound apply lasts only until
		// the next such frame.
		if(!fadeIn && !fadeOutLoop && !stopAllSounds && !fadeOutFx && !fadeOutEngine)
		{
			//sound can be adjusted from game settings
			
			
			if(fxAudioSource)
			{
				fxAudioSource.volume = fxVolume;
			}
			
			if(engineAudioSource)
			{
				engineAudioSource.volume = fxVolume;
			}
			
			if(minigunAudioSource)
			{
				minigunAudioSource.volume = fxVolume;
			}

			if(loopAudioSource)
			{
				loopAudioSource.volume = musicVolume;
			}
		}
	}
	
	public void SetCamera(GameObject _cameraRef)
	{
		Debug.Log("setting camera");
		cameraRef = _cameraRef;
	}
	
	/// <summary>
	/// Adds adjustPercent of the maximum and clamps to 0..maxMusicVolume: from 0.5, adjustPercent
	/// 0.3 gives 0.8 and 0.7 gives 1.2, clamped to 1. The loop source picks it up on the next idle
	/// Update.
	/// </summary>
	public static void SetMusicVolume(float adjustPercent)
	{
		float volume = musicVolume;
		volume += adjustPercent * maxMusicVolume;
		
		if(volume > maxMusicVolume)
		{
			volume = maxMusicVolume;
		}
		
		if(volume < 0)
		{
			volume = 0f;
		}
		
		musicVolume = volume;
	}
	
	public static void SetFxVolume(float adjustPercent)
	{
		float volume = fxVolume;
		volume += adjustPercent * maxFxVolume;
		
		if(volume > maxFxVolume)
		{
			volume = maxFxVolume;
		}
		
		if(volume < 0)
		{
			volume = 0f;
		}
		
		fxVolume = volume;
	}
	
	
	public static void StartSound()
	{
		if(fxOn)
		{
			fxVolume = 1;
		}
		
		if(musicOn)
		{
			musicVolume = 1;
		}
	}
	
	public static void ChangeFxState()
	{
		if(fxOn)
		{
			fxVolume = 0;
			fxOn= false;
		}
		else
		{
			fxVolume = 1;
			fxOn = true;
		}
	}
	
	public static void ChangeMusicState()
	{
		if(musicOn)
		{
			musicOn= false;
			musicVolume = 0;
		}
		else
		{
			musicOn = true;
			musicVolume = 1;
		}
	}
	
	/// <summary>
	/// An empty folderName loads soundName straight from Resources, otherwise the path
	/// folderName/soundName; a clip that does not exist comes back as null.
	/// </summary>
	public Object LoadSoundByName(string soundName, string folderName = "")
	{
		Object s = null;
		if(folderName == string.Empty)
		{
			try
			{
				s = Resources.Load(soundName, typeof(AudioClip));
			}
			catch
			{
				Debug.Log("Error loading " + soundName);
			}
			
		}
		else
		{
			try
			{
				s =  Resources.Load(folderName +"/"+ soundName, typeof(AudioClip));
			}
			catch 
			{
				Debug.Log("Error loading texture " + soundName + " in folder " + folderName);
			}
		}
		
		return s;
	}
	
	public void AddLoopSound(string sound, bool _fadeIn = true, float _maxVolume = 1, bool loop = true)
	{
		Debug.Log("ADD LOOP SOUND " + sound);
	
		
		try
		{
			{
				soundName = LoadSoundByName(sound, "Sounds");
				maxVolume = _maxVolume;
				
				if(loopAudioSource == null)
				{
					loopAudioSource = cameraRef.AddComponent<AudioSource>();
				}

				if (!stopAllSounds)
	            {
					loopAudioSource.volume = _maxVolume * musicVolume;
				}
				
				// Without fade-in the clip just replaces the old one. A loop that is already
				// playing fades out first, and Update then starts this clip. Otherwise the clip
				// starts silent and fades in.
				if(!_fadeIn)
				{
					StartLoopSound (loop);
				}
				else if(loopAudioSource.isPlaying)
				{
					fadeOutLoop = true;
					fadeOutComplete = false;
					startNewLoop = true;
				}
				else
				{
					loopAudioSource.volume = 0f;
					fadeIn = true;
					StartLoopSound (loop);
				}
			}
		}
		catch
		{
			Debug.Log("something is wrong with " + soundName.name);
		}
	}
	
	/// <summary>
	/// Swaps in the clip and plays it at once with no fade, at whatever volume the source holds
	/// until the next idle Update sets fxVolume.
	/// </summary>
	public void AddEngineSound(string sound, bool loop = true)
	{
		try{
			soundName = LoadSoundByName(sound, "Sounds");
			
			if(engineAudioSource == null)
			{
				engineAudioSource = cameraRef.AddComponent<AudioSource>();
			}
			
			
			engineAudioSource.clip = (AudioClip)soundName;
			engineAudioSource.loop = loop;
			engineAudioSource.playOnAwake = true;
			
			{
				engineAudioSource.Play();
			}
			
		}
		catch
		{
			Debug.Log("something is wrong with " + soundName.name);
		}
		
		Debug.Log("Added engine sound");
	}

	public void PlayMinigunSound()
	{
		minigunAudioSource.Play();
	}
	
	public void PauseMinigunSound()
	{
		minigunAudioSource.Pause();
	}
	
	/// <summary>
	/// Only loads and assigns the clip; PlayMinigunSound and PauseMinigunSound start and pause it
	/// and expect this to have run first.
	/// </summary>
	public void AddMinigunSound(string sound, bool loop = true)
	{
		try{
			soundName = LoadSoundByName(sound, "Sounds");
			
			if(minigunAudioSource == null)
			{
				minigunAudioSource = cameraRef.AddComponent<AudioSource>();
			}
			
			
			minigunAudioSource.clip = (AudioClip)soundName;
			minigunAudioSource.loop = loop;
			minigunAudioSource.playOnAwake = false;
			


			
		}
		catch
		{
			Debug.Log("something is wrong with " + soundName.name);
		}
	}
	
	/// <summary>
	/// Nothing plays while canStartSound is false. A one-shot leaves the source's clip alone and
	/// can overlap a looping effect, while loop = true replaces the clip, so only one looping
	/// effect runs at a time.
	/// </summary>
	public void AddFxSound(string _sound, float maxVolume = 1, bool loop = false)
	{
		Debug.Log("ADD FX SOUND " + _sound);

		Object s = LoadSoundByName(_sound, "Sounds");
		
		try
		{
			if(canStartSound)
			{
                
				if(fxAudioSource == null)
				{
					fxAudioSource = cameraRef.AddComponent<AudioSource>();
				}
				
				if (!stopAllSounds)
                {
					fxAudioSource.volume = maxVolume * fxVolume;
				}
				
				if(!loop)
				{
					fxAudioSource.PlayOneShot((AudioClip)s, fxAudioSource.volume);
				}
				else
				{
					fxAudioSource.clip = (AudioClip)s;
					fxAudioSource.loop = true;
					fxAudioSource.playOnAwake = true;
					fxAudioSource.Play();
					
				}
			}
		}
		catch
		{
			Debug.Log("something is wrong with " + s.name);
		}
		
	}
	
	public void AddFxSound(AudioClip _sound, float maxVolume = 1, bool loop = false)
	{
		try
		{
			if(canStartSound)
			{
				if(fxAudioSource == null)
				{
					fxAudioSource = cameraRef.AddComponent<AudioSource>();
				}
				
				if (!stopAllSounds)
                {
					fxAudioSource.volume = maxVolume * fxVolume;
				}
				
				if(!loop)
				{
					fxAudioSource.PlayOneShot(_sound, fxAudioSource.volume);
				}
				else
				{
					fxAudioSource.clip = _sound;
					fxAudioSource.loop = true;
					fxAudioSource.playOnAwake = true;
					fxAudioSource.Play();
					
				}
			}
		}
		catch
		{
			Debug.Log("something is wrong with " + _sound.name);
		}
		
	}
	
	private void StartLoopSound(bool loop = true)
	{
		Debug.Log("START LOOP SOUND");
		loopAudioSource.clip = (AudioClip)soundName;		
		loopAudioSource.loop = loop;
		loopAudioSource.playOnAwake = true;
		
		{
			loopAudioSource.Play();
		}
	}
	
	/// <summary>
	/// Only sources that exist are flagged and the minigun is never faded; canStartSound stays
	/// false until the first of these fade-outs finishes.
	/// </summary>
	public void StopSoundsWithFade()
	{
		Debug.Log("STOP SOUNDS WITH FADE");
		canStartSound = false;
		if(loopAudioSource != null)
		{
			fadeOutLoop = true;
		}
		
		if(fxAudioSource != null)
		{
			fadeOutFx = true;
		}
		
		if(engineAudioSource != null)
		{
			fadeOutEngine = true;
		}
	}
	
	/// <summary>
	/// Only the loop and effects sources are paused, not stopped, so ResumeAllSounds can continue
	/// them; stopAllSounds keeps Update and the Add methods from raising their volumes meanwhile.
	/// </summary>
	public void MuteAllSounds()
	{
        Debug.Log("MUTE ALL SOUNDS");

        stopAllSounds = true;
		loopAudioSource.volume = 0;
		
		if(loopAudioSource.isPlaying)
		{
			loopAudioSource.Pause();
		}
		
		fxAudioSource.volume = 0;
		
		if(fxAudioSource.isPlaying)
		{
			fxAudioSource.Pause();
		}
	}
	
	public void StopAllSounds()
	{
		Debug.Log("STOP ALL SOUNDS");
		
		// A loop source that was never created is skipped, so the effects still stop; other
		// errors are ignored.
		try
		{
			if(loopAudioSource != null)
			{
				loopAudioSource.volume = 0;
				
				if(loopAudioSource.isPlaying)
				{
					loopAudioSource.Stop();
					loopAudioSource.clip = null;
				}
			}
			
			fxAudioSource.volume = 0;
		
			if(fxAudioSource.isPlaying)
			{
				fxAudioSource.Stop();
			}
		}
		catch
		{
		}
	}
	
	/// <summary>
	/// Clears the clips of playing sources, then stops every active AudioSource in the loaded
	/// scenes, including ones this class did not create. Loop and engine fade flags left set end on
	/// the next Update, because their volumes are now 0 and FadeOutSound takes its stop branch.
	/// </summary>
	public void DestroyAllSounds()
	{
		Debug.Log("DESTROY ALL SOUNDS");
		
		if(loopAudioSource)
		{
			loopAudioSource.volume = 0;
			
			if(loopAudioSource.isPlaying)
			{
				loopAudioSource.clip = null;
			}
		}
		
		
		if(fxAudioSource)
		{
			fxAudioSource.volume = 0;
			
			if(fxAudioSource.isPlaying)
			{
				fxAudioSource.clip = null;
			}
		}
		
		if(engineAudioSource)
		{
			engineAudioSource.volume = 0;
			
			if(engineAudioSource.isPlaying)
			{
				engineAudioSource.clip = null;
			}
		}
		
		if(minigunAudioSource)
		{
			minigunAudioSource.volume = 0;
			if(minigunAudioSource.isPlaying)
			{
				minigunAudioSource.clip = null;
			}
		}
		

		AudioSource[] allAudio = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource sound in allAudio)
        {
			sound.Stop();
        }
        
		fadeOutFx = false;
	}
	
	/// <summary>
	/// Does nothing unless MuteAllSounds ran. The loop's volume is not set here; with stopAllSounds
	/// cleared, the next Update copies musicVolume back onto it.
	/// </summary>
	public void ResumeAllSounds()
	{
		Debug.Log("RESUME ALL SOUNDS");
		
		if(stopAllSounds)
		{
			stopAllSounds = false;
			
			loopAudioSource.Play();
			
			fxAudioSource.volume = fxVolume;
			fxAudioSource.Play();
			
		}
	}
	
	/// <summary>
	/// Lowers the volume by deltaTime / fadeTime per frame; when deltaTime is 0, as with timeScale
	/// 0, a fixed 0.02 step keeps the fade moving. At or below 0.1 the source is stopped, its clip
	/// cleared and its flag reset, and any source other than the loop or fx source clears
	/// fadeOutEngine.
	/// </summary>
	private void FadeOutSound(AudioSource targetAudioSource, float fadeTime)
	{
		if(targetAudioSource != null)
		{
			if(targetAudioSource.volume > 0.1)
			{
				if(Time.deltaTime == 0)
				{
					targetAudioSource.volume -= 0.02f / fadeTime;
				}
				else
				{
					targetAudioSource.volume -= Time.deltaTime / fadeTime;
				}
			}
			else
			{
				canStartSound = true;
				targetAudioSource.volume = 0;
				targetAudioSource.Stop();
				targetAudioSource.clip = null;
				
				if(targetAudioSource == loopAudioSource)
				{
					// Only the loop's own fade-out releases a pending new loop in Update.
					fadeOutComplete = true;
					fadeOutLoop = false;
				}
				else if(targetAudioSource == fxAudioSource)
				{
					fadeOutFx = false;
				}
				else
				{
					fadeOutEngine = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the volume by deltaTime / fadeTime per frame until it reaches maxVolume times the
	/// matching level; with musicVolume 0 the target is 0, so the first call ends the fade, and a
	/// mute ends it at once.
	/// </summary>
	private void FadeInSound(AudioSource targetAudioSource, float fadeTime)
	{
		float maximumVolume;
		if(targetAudioSource == loopAudioSource)
		{
			maximumVolume = musicVolume;
		}
		else
		{
			maximumVolume = fxVolume;
		}
		
		if(!stopAllSounds)
		{
			if(targetAudioSource.volume < maxVolume * maximumVolume)
			{
					targetAudioSource.volume += Time.deltaTime / fadeTime;
				
			}
			else
			{
				fadeIn = false;
			}
		} 
		else
		{
			fadeIn = false;
		}
	}
	
	public void stopFxSounds()
	{
		Debug.Log("STOP FX SOUNDS");
		if(fxAudioSource != null)
		{
			fxAudioSource.Stop();
		}
	}
	
	public void FadeOutEngine()
	{
		fadeOutEngine = true;	
	}
	
	public void FadeOutLoop()
	{
		fadeOutLoop = true;	
	}
}
