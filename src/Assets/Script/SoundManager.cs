/*
 * Holds BGM, effect and voice audio sources on one persistent object, destroying any duplicate
 * that wakes.
 */
using UnityEngine;

public class SoundManager : SingletonManager<SoundManager>
{

	//BGM再生用
	public AudioSource BGMAudio;

	//ゲーム全体の効果音再生用
	public AudioSource SEAudio;

	//Voice
	public AudioSource VoiceAudio;

	void Awake()
	{
		if (this != SoundManager.Instance)
		{
			Destroy(gameObject);
			
			return;
		}

		DontDestroyOnLoad(gameObject);
	}
	
}
