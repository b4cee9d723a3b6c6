/*
 * Plays looping ground sounds: Start creates one child AudioSource for each assigned clip. Each
 * Update either applies GroundMusicVolume and GroundMusicPitchFactor or sets the volume to 0,
 * depending on GameSave.instance.sound and NGUI_GameState.CanPlaySound(). Muting only zeroes the
 * volume, so the sources keep playing the whole time.
 */
using UnityEngine;

public class GroundSound : MonoBehaviour {

    public AudioClip[] GroundMusic;
    AudioSource[] GroundMusicSources;
    public float GroundMusicVolume = 1;
    public float GroundMusicPitchFactor = 1;
    public  float minDistance = 15;
    public  float maxDistance = 500;
    // Use this for initialization
    void Start ()
    {
        GroundMusicSources = new AudioSource[GroundMusic.Length];
        for (int i = 0; i < GroundMusic.Length; i++)
        {
            // An empty clip slot leaves a null entry, which Update skips.
            if (GroundMusic[i])
            {
                // minDistance and maxDistance are read only here, so later changes do not reach
                // sources that already exist.
                GroundMusicSources[i] = CreateAudioSource(GroundMusic[i], true, true, Vector3.zero);
                GroundMusicSources[i].minDistance = minDistance;
                GroundMusicSources[i].maxDistance = maxDistance;
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (GameSave.instance.sound && NGUI_GameState.CanPlaySound())
        {
            for (int i = 0; i < GroundMusicSources.Length; i++)
            {
                if (GroundMusicSources[i])
                {
                    GroundMusicSources[i].pitch = GroundMusicPitchFactor;
                    GroundMusicSources[i].volume = GroundMusicVolume;
                }
            }
        }
        else
        {
            for (int i = 0; i < GroundMusicSources.Length; i++)
            {
                if (GroundMusicSources[i])
                {
                    GroundMusicSources[i].volume = 0;
                }
            }
        }
    }

    /// <summary>
    /// Builds a child object named "audio" at the given local position. Looping sources start at
    /// volume 0, so nothing is heard until Update sets the volume.
    /// </summary>
    AudioSource CreateAudioSource(AudioClip clip, bool loop, bool playImmediately, Vector3 position)
    {
        GameObject go = new GameObject("audio");

        go.transform.parent = transform;
        go.transform.localPosition = position;
        go.transform.localRotation = Quaternion.identity;

        go.AddComponent(typeof(AudioSource));
        go.GetComponent<AudioSource>().clip = clip;
        go.GetComponent<AudioSource>().playOnAwake = false;

        if (loop)
        {
            //木有影响 音量为0 后果更严重
            go.GetComponent<AudioSource>().volume = 0;

            go.GetComponent<AudioSource>().loop = true;
        }
        else
        {
            go.GetComponent<AudioSource>().loop = false;
        }

        if (playImmediately)
        {
            go.GetComponent<AudioSource>().Play();
        }

        return go.GetComponent<AudioSource>();
    }
}
