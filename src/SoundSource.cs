/*
 * Holds the game's audio clips and registers itself in Vars.soundSource on Awake, surviving scene
 * loads so other scripts can fetch clips by name through getSnd.
 */
using UnityEngine;

public class SoundSource : MonoBehaviour 
{
	public AudioClip snd_bgm;
	public AudioClip snd_btn;
	public AudioClip snd_gameSet;
	public AudioClip snd_shotSet;
	public AudioClip snd_shopResult;
	public AudioClip snd_bounce;
	public AudioClip snd_lazer;
	public AudioClip snd_call;
	
	public AudioClip snd_hole;
	public AudioClip snd_win;
	public AudioClip snd_continue;
	public AudioClip snd_gameOver;
	
	void Awake()
	{
		Vars.soundSource = GetComponent<SoundSource>();
		// Without this, Vars.soundSource would point at a destroyed object after the next scene
		// load.
		DontDestroyOnLoad(gameObject);
	}
	
	public AudioClip getSnd(string name)
	{
		// An unknown name falls back to the button click, since only an exact whole-name match
		// replaces it.
		AudioClip tempSnd = snd_btn;
		
		if(name == "snd_bgm")
			tempSnd = snd_bgm;
			
		if(name == "snd_btn")
			tempSnd = snd_btn;
			
		if(name == "snd_gameSet")
			tempSnd = snd_gameSet;
			
		if(name == "snd_shotSet")
			tempSnd = snd_shotSet;
		
		if(name == "snd_shopResult")
			tempSnd = snd_shopResult;
			
		if(name == "snd_bounce")
			tempSnd = snd_bounce;
			
		
		if(name == "snd_lazer")
			tempSnd = snd_lazer;
		
		if(name == "snd_call")
			tempSnd = snd_call;
		
		if(name == "snd_hole")
			tempSnd = snd_hole;
			
		if(name == "snd_win")
			tempSnd = snd_win;
			
		if(name == "snd_continue")
			tempSnd = snd_continue;
			
		if(name == "snd_gameOver")
			tempSnd = snd_gameOver;
			
		return tempSnd;
	}
}
