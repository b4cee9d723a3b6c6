/*
 * Plays menu sound effects and background music through two AudioSources on one object that
 * survives scene loads. Awake makes sure the sources exist, gives the first to effects and the
 * second to music, and loads each clip from the Sound/NGUI resources through NGUITools. PlaySound
 * picks an effect clip by SoundEnum and plays it on the effect source only while the saved sound
 * setting is on. PlayMusic, StopMusic and StopSound act on the two sources directly, so Awake must
 * run before them to fill the source fields.
 */
using UnityEngine;

/// <summary>
/// 主菜单声音管理
/// </summary>
public class NGUI_Sound : MonoSingleton<NGUI_Sound>
{
    public AudioClip m_starAudioClip;           // 星星声
    public AudioClip m_buttonAudioClip;         // 按钮声
    public AudioClip m_failAudioClip;           // 失败声
    public AudioClip m_typewriterAudioClip;     // 打字机声
    public AudioClip m_taskCompleteAudioClip;   // 任务完成声
    public AudioClip m_finishAudioClip;         // 小人上岸声
    /// <summary>
    /// Effect source: each PlaySound clip goes through it with PlayOneShot, so effects overlap
    /// rather than replacing each other.
    /// </summary>
    public AudioSource m_audioSource;
    public AudioSource m_backaudioSource;
	
	/// <summary>
	/// 播放背景音乐
	/// </summary>
	public void PlayMusic()
	{
		m_backaudioSource.Play();
	}
	
	/// <summary>
    /// 暂停背景音乐
    /// </summary>
    public void StopMusic()
    {
        m_backaudioSource.Pause();
    }
	
	/// <summary>
    /// 暂停打字机声音
    /// </summary>
    public void StopSound()
    {
		// Pauses only the effect source, and only when it is playing; background music is not
		// touched.
		if(m_audioSource.isPlaying)
		{
			m_audioSource.Pause();
		}
    }
    
    /// <summary>
    /// 播放点击按钮
    /// </summary>
    /// <param name="soundType">声音类型</param>
    public void PlaySound(SoundEnum soundType)
    {
        // With sound switched off the request is dropped; values not listed reach the default
        // branch and play nothing.
        if (GameSave.instance.sound)
        {
            switch (soundType)
            {
                case SoundEnum.Fail:
                    m_audioSource.PlayOneShot(m_failAudioClip);                           // 失败声
                    break;

                case SoundEnum.Button:
                    m_audioSource.PlayOneShot(m_buttonAudioClip);                         // 点击按钮声
                    break;

                case SoundEnum.Star:
                    m_audioSource.PlayOneShot(m_starAudioClip);                           // 星星声
                    break;

                case SoundEnum.TaskComplete:
                    m_audioSource.PlayOneShot(m_taskCompleteAudioClip);                   // 任务完成声
                    break;

                case SoundEnum.TypeWriter:
                    m_audioSource.PlayOneShot(m_typewriterAudioClip);                     // 打字机声
                    break;
                case SoundEnum.Finish:
                    m_audioSource.PlayOneShot(m_finishAudioClip);                         // 小人上岸
                    break;
                default:
                    break;
            }
        }
    }

    void Awake()
    {
        base.Awake();
        if (gameObject.GetComponent<NGUI_Sound>() == null)
        {
            gameObject.AddComponent<NGUI_Sound>();
        }

        // The two sources are added only when the object has none, so a fresh object ends up with
        // exactly two: index 0 for effects, index 1 for music.
        if (gameObject.GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
			gameObject.AddComponent<AudioSource>();
        }
		
		
		AudioSource[] audioSources = gameObject.GetComponents<AudioSource>();
        gameObject.GetComponent<NGUI_Sound>().m_audioSource = audioSources[0];
        gameObject.GetComponent<NGUI_Sound>().m_backaudioSource = audioSources[1];
        
        audioSources[0].loop = true;
        audioSources[1].loop = true;
        gameObject.GetComponent<NGUI_Sound>().m_buttonAudioClip = NGUITools.GetAudioClip("Sound/NGUI/Button");
        gameObject.GetComponent<NGUI_Sound>().m_failAudioClip = NGUITools.GetAudioClip("Sound/NGUI/Fail");
        gameObject.GetComponent<NGUI_Sound>().m_starAudioClip = NGUITools.GetAudioClip("Sound/NGUI/Star");
        gameObject.GetComponent<NGUI_Sound>().m_taskCompleteAudioClip = NGUITools.GetAudioClip("Sound/NGUI/TaskComplete");
        gameObject.GetComponent<NGUI_Sound>().m_typewriterAudioClip = NGUITools.GetAudioClip("Sound/NGUI/Typewriter");
        gameObject.GetComponent<NGUI_Sound>().m_finishAudioClip = NGUITools.GetAudioClip("Sound/NGUI/Finish");
        // The background clip goes on the music source taken from index 1 just above.
        m_backaudioSource.clip = NGUITools.GetAudioClip("Sound/NGUI/Background");
        
        // DontDestroyOnLoad keeps the whole object alive across scene loads, so the same sources
        // and clips serve later scenes.
        DontDestroyOnLoad(this);
    }


    // Use this for initialization
    void Start()
    {
        base.Start();
    }

    public void OnGUI()
    {

    }
}
