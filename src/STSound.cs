/*
 * Plays sound effects and background music through one AudioSource on a lazily created object.
 * Instance builds that object with an AudioSource and this component, and keeps it across scene
 * loads. Each clip property loads its clip from Resources under Sounds on first use and caches it.
 * Each Play_ method applies an optional per-clip throttle and then calls PlayOneShot. playMusic
 * puts a looping clip on the same source, and playLoopSingle repeats a one-shot on a timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class STSound : MonoBehaviour
{
	/// <summary>
	/// Set only by the Instance getter.
	/// </summary>
	private static STSound _instance = null;
	
	/// <summary>
	/// Shared by one-shots and music; PlayOneShot and playMusic fill it from this object's
	/// AudioSource when it is unset.
	/// </summary>
	public AudioSource audio;

	/// <summary>
	/// Cache for the clip properties below. Null means the clip is not loaded yet, so a failed load
	/// is tried again on the next access.
	/// </summary>
	AudioClip sound_1__introbgm__ ;
AudioClip sound_2__bgsnd__ ;
AudioClip sound_39_ ;
AudioClip sound_4__theme__ ;
AudioClip sound_412_ ;
AudioClip sound_56_ ;
AudioClip sound_78_ ;
AudioClip sound_79_ ;
AudioClip sound_8_ ;
AudioClip sound_84_ ;
AudioClip sound_85_ ;
AudioClip sound_3__spin__ ;
AudioClip sound_5__swing__ ;
AudioClip sound_77_ ;
AudioClip sound_9_ ;

/// <summary>
/// Time.time of the last accepted call to each Play_ method, used by its throttle. Because they
/// start at 0, a throttled call is skipped during the first time seconds of play.
/// </summary>
float sound_1__introbgm__time = 0;
float sound_2__bgsnd__time = 0;
float sound_39_time = 0;
float sound_4__theme__time = 0;
float sound_412_time = 0;
float sound_56_time = 0;
float sound_78_time = 0;
float sound_79_time = 0;
float sound_8_time = 0;
float sound_84_time = 0;
float sound_85_time = 0;
float sound_3__spin__time = 0;
float sound_5__swing__time = 0;
float sound_77_time = 0;
float sound_9_time = 0;



	/// <summary>
	/// Resources folder prefix for every clip name.
	/// </summary>
	string path_inclass = "Sounds";


      	/// <summary>
      	/// The clip that singleLoop replays, shared by every loop started through playLoopSingle.
      	/// </summary>
      	AudioClip currentloop;
   	/// <summary>
   	/// Creates the object on first access, so callers need not build STSound themselves.
   	/// DontDestroyOnLoad keeps clips, timestamps and music alive across scenes.
   	/// </summary>
   	public static STSound Instance{
		get{
			if(_instance == null){
				var go = new GameObject();
				go.AddComponent<AudioSource>();
				go.AddComponent<STSound>();
				_instance = go.GetComponent<STSound>();
				GameObject.DontDestroyOnLoad(go);
			}

			return _instance;
		}
	}


	/// <summary>
	///  Audio
	/// </summary>
	public AudioClip _sound_1__introbgm_
	{get{ if(sound_1__introbgm__ == null)
	 			 {
		 				// Loads Sounds/sound 1 (introbgm); every property below follows this
		 				// pattern with its own file name.
		 				sound_1__introbgm__ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 1 (introbgm)");
	 			 }
	 		return sound_1__introbgm__;
			 }
		}
		    
	public AudioClip _sound_2__bgsnd_
	{get{ if(sound_2__bgsnd__ == null)
	 			 {
		 				sound_2__bgsnd__ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 2 (bgsnd)");
	 			 }
	 		return sound_2__bgsnd__;
			 }
		}
		    
	public AudioClip _sound_39
	{get{ if(sound_39_ == null)
	 			 {
		 				sound_39_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 39");
	 			 }
	 		return sound_39_;
			 }
		}
		    
	public AudioClip _sound_4__theme_
	{get{ if(sound_4__theme__ == null)
	 			 {
		 				sound_4__theme__ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 4 (theme)");
	 			 }
	 		return sound_4__theme__;
			 }
		}
		    
	public AudioClip _sound_412
	{get{ if(sound_412_ == null)
	 			 {
		 				sound_412_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 412");
	 			 }
	 		return sound_412_;
			 }
		}
		    
	public AudioClip _sound_56
	{get{ if(sound_56_ == null)
	 			 {
		 				sound_56_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 56");
	 			 }
	 		return sound_56_;
			 }
		}
		    
	public AudioClip _sound_78
	{get{ if(sound_78_ == null)
	 			 {
		 				sound_78_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 78");
	 			 }
	 		return sound_78_;
			 }
		}
		    
	public AudioClip _sound_79
	{get{ if(sound_79_ == null)
	 			 {
		 				sound_79_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 79");
	 			 }
	 		return sound_79_;
			 }
		}
		    
	public AudioClip _sound_8
	{get{ if(sound_8_ == null)
	 			 {
		 				sound_8_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 8");
	 			 }
	 		return sound_8_;
			 }
		}
		    
	public AudioClip _sound_84
	{get{ if(sound_84_ == null)
	 			 {
		 				sound_84_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 84");
	 			 }
	 		return sound_84_;
			 }
		}
		    
	public AudioClip _sound_85
	{get{ if(sound_85_ == null)
	 			 {
		 				sound_85_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 85");
	 			 }
	 		return sound_85_;
			 }
		}
		    
	public AudioClip _sound_3__spin_
	{get{ if(sound_3__spin__ == null)
	 			 {
		 				sound_3__spin__ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 3 (spin)");
	 			 }
	 		return sound_3__spin__;
			 }
		}
		    
	public AudioClip _sound_5__swing_
	{get{ if(sound_5__swing__ == null)
	 			 {
		 				sound_5__swing__ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 5 (swing)");
	 			 }
	 		return sound_5__swing__;
			 }
		}
		    
	public AudioClip _sound_77
	{get{ if(sound_77_ == null)
	 			 {
		 				sound_77_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 77");
	 			 }
	 		return sound_77_;
			 }
		}
		    
	public AudioClip _sound_9
	{get{ if(sound_9_ == null)
	 			 {
		 				sound_9_ = Resources.Load<AudioClip>(path_inclass + "/" +"sound 9");
	 			 }
	 		return sound_9_;
			 }
		}
		

	/// <summary>
	/// With time &gt; 0, the call is dropped when fewer than time seconds have passed since the
	/// last accepted call. With time 0.5, calls at 10.0, 10.3 and 10.6 play only at 10.0 and 10.6.
	/// The default of -1 skips the check but still records the time. Every Play_ method below works
	/// the same way.
	/// </summary>
	public void Play_sound_1__introbgm_(float time = -1){
			if(time > 0 && Time.time - sound_1__introbgm__time < time){return;}
			 sound_1__introbgm__time = Time.time;
			PlayOneShot(_sound_1__introbgm_,-1);
		}
	public void Play_sound_2__bgsnd_(float time = -1){
			if(time > 0 && Time.time - sound_2__bgsnd__time < time){return;}
			 sound_2__bgsnd__time = Time.time;
			PlayOneShot(_sound_2__bgsnd_,-1);
		}
	public void Play_sound_39(float time = -1){
			if(time > 0 && Time.time - sound_39_time < time){return;}
			 sound_39_time = Time.time;
			PlayOneShot(_sound_39,-1);
		}
	public void Play_sound_4__theme_(float time = -1){
			if(time > 0 && Time.time - sound_4__theme__time < time){return;}
			 sound_4__theme__time = Time.time;
			PlayOneShot(_sound_4__theme_,-1);
		}
	public void Play_sound_412(float time = -1){
			if(time > 0 && Time.time - sound_412_time < time){return;}
			 sound_412_time = Time.time;
			PlayOneShot(_sound_412,-1);
		}
	public void Play_sound_56(float time = -1){
			if(time > 0 && Time.time - sound_56_time < time){return;}
			 sound_56_time = Time.time;
			PlayOneShot(_sound_56,-1);
		}
	public void Play_sound_78(float time = -1){
			if(time > 0 && Time.time - sound_78_time < time){return;}
			 sound_78_time = Time.time;
			PlayOneShot(_sound_78,-1);
		}
	public void Play_sound_79(float time = -1){
			if(time > 0 && Time.time - sound_79_time < time){return;}
			 sound_79_time = Time.time;
			PlayOneShot(_sound_79,-1);
		}
	public void Play_sound_8(float time = -1){
			if(time > 0 && Time.time - sound_8_time < time){return;}
			 sound_8_time = Time.time;
			PlayOneShot(_sound_8,-1);
		}
	public void Play_sound_84(float time = -1){
			if(time > 0 && Time.time - sound_84_time < time){return;}
			 sound_84_time = Time.time;
			PlayOneShot(_sound_84,-1);
		}
	public void Play_sound_85(float time = -1){
			if(time > 0 && Time.time - sound_85_time < time){return;}
			 sound_85_time = Time.time;
			PlayOneShot(_sound_85,-1);
		}
	public void Play_sound_3__spin_(float time = -1){
			if(time > 0 && Time.time - sound_3__spin__time < time){return;}
			 sound_3__spin__time = Time.time;
			PlayOneShot(_sound_3__spin_,-1);
		}
	public void Play_sound_5__swing_(float time = -1){
			if(time > 0 && Time.time - sound_5__swing__time < time){return;}
			 sound_5__swing__time = Time.time;
			PlayOneShot(_sound_5__swing_,-1);
		}
	public void Play_sound_77(float time = -1){
			if(time > 0 && Time.time - sound_77_time < time){return;}
			 sound_77_time = Time.time;
			PlayOneShot(_sound_77,-1);
		}
	public void Play_sound_9(float time = -1){
			if(time > 0 && Time.time - sound_9_time < time){return;}
			 sound_9_time = Time.time;
			PlayOneShot(_sound_9,-1);
		}
	

	/// <summary>
	/// Looks up the AudioSource once and caches it in audio, logging an error when the object has
	/// none.
	/// </summary>
	public void PlayOneShot(AudioClip c , float delta_time = -1){
		if(audio == null){
			audio = GetComponent<AudioSource>();
		}

		if(audio == null){
			Debug.LogError("Can phai add AudioSource vao gameobject nay");
		}

		// PlayOneShot lets clips overlap and plays alongside the looping music without stopping
		// it.
		audio.PlayOneShot(c);
	}




	/// <summary>
	/// Replaces whatever music is playing: setting clip and calling Play restarts from the
	/// beginning with looping on. GridControl.LoadMap calls it on every map load.
	/// </summary>
	public void playMusic(AudioClip sound) {
		if (Instance != null) {
			if(audio == null){
				audio = GetComponent<AudioSource>();
			}
			
			if(audio == null){
				Debug.LogError("Can phai add AudioSource vao gameobject nay");
			}


			audio.clip = sound;
			audio.loop = true;
			audio.Play();
		}
	}

	public void playLoopSingle(AudioClip sound, float time)
	{
	   if (Instance != null) 
	   {
                        		if(audio == null){
						audio = GetComponent<AudioSource>();
					}
					
					

                       // Each call starts another coroutine chain. All chains read currentloop, so
                       // they all play the most recent clip.
                       currentloop=sound;
                       StartCoroutine(singleLoop(time));
	  }
	}
	/// <summary>
	/// Plays the clip, waits time seconds, then starts a fresh copy of itself. The repetition runs
	/// until this object's coroutines are stopped or the object is destroyed.
	/// </summary>
	IEnumerator singleLoop(float time )
	{
		PlayOneShot(currentloop);
	    yield return new WaitForSeconds(time);
	    StartCoroutine(singleLoop(time)); 
	}
}
