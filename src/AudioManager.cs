using System;
using UnityEngine;

/// <summary>
/// Plays the music of each scene and the sounds, with clips loaded through Resources.
/// </summary>
public class AudioManager : MonoBehaviour {
	static AudioManager instance;
	AudioSource music;
	AudioSource sound;

	public static AudioManager getInstance(){
		if(instance==null){
			GameObject go = new GameObject("AudioManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<AudioManager>();
			instance.init();
		}
		return instance;
	}

	public void init(){
		if(music==null){
			music = gameObject.AddComponent<AudioSource>();
			sound = gameObject.AddComponent<AudioSource>();
		}
	}

	public AudioManager stopMusic(){
		music.Stop();
		return this;
	}

	public void playCurSceneMusic(){
		playMusicByName(Application.loadedLevelName, true);
	}

	/// <summary>
	/// A track that is already playing is left to go on.
	/// </summary>
	public void playMusicByName(string name, bool loop){
		AudioClip clip = Resources.Load<AudioClip>("music/"+name);
		if(clip==null)
			return;
		if(music.isPlaying&&music.clip.name==clip.name)
			return;
		music.clip = clip;
		music.loop = loop;
		music.Play();
	}

	public void playSound(string name){
		playSound(name, null);
	}

	/// <summary>
	/// The callback runs once the sound has finished.
	/// </summary>
	public void playSound(string name, Action callback){
		AudioClip clip = Resources.Load<AudioClip>(name);
		if(clip!=null){
			sound.PlayOneShot(clip);
		}
		if(callback!=null){
			StartCoroutine(Util.DelayToDo(callback, clip!=null?clip.length:0f));
		}
	}
}
