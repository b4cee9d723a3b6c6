/*
 * Plays the excavator's sounds through a single instance that other scripts reach via Instance.
 * Instance stays null until Awake runs. Start creates one child AudioSource per clip. The looping
 * sources start at zero volume and keep playing, and Update sets their pitch and volume every
 * frame based on the saved sound setting and the game state. Other scripts steer the sounds by
 * writing the public pitch, volume and timer fields and the move flag. The floor and water hits
 * play as one-shot sounds through NGUITools instead.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    public AudioClip ExcavatorOnFire;     //挖机着火
    public float ExcavatorOnFireVolume = 1;
    public float ExcavatorOnFirePitchFactor = 1;
    /// <summary>
    /// The *PitchFactorTemp fields are offsets added to the base pitch in Update. For fire and move
    /// they are scaled by 0.1, while for turn and arm they are added unscaled.
    /// </summary>
    public float ExcavatorOnFirePitchFactorTemp;

    public AudioClip ExcavatorOnMove;     //挖机移动
    public float ExcavatorOnMoveVolume = 1;
    public float ExcavatorOnMovePitchFactor = 1;
    public float ExcavatorOnMovePitchFactorTemp;  
    /// <summary>
    /// ExcavatorTrackMove writes this every frame. False keeps the move loop running but silent.
    /// </summary>
    public bool CanPlayerExcavatorOnMove
    {
        get { return canPlayerExcavatorOnMove; }
        set { canPlayerExcavatorOnMove = value; }
    }

    public AudioClip DugGround;           //挖下地面
    public float DugGroundVolume = 1f;
    public float DugGroundPitchFactor = 1;

    public AudioClip ExcavatorTurn;       //挖机坐下转身
    public float ExcavatorTurnVolume = 1;
    public float ExcavatorTurnPitchFactor = 1;
    public float ExcavatorTurnPitchFactorTemp = 1;

    public AudioClip HandUpDown;          //机械臂升降
    public float HandUpDownVolume = 1;
    public float HandUpDownPitchFactor = 1;
    public float HandUpDownPitchFactorTemp;

    public AudioClip PourSoil;           //倾倒泥土
    public float PourSoilVolume;
    public float PourSoilPitchFactor = 1;
    public float PourSoilPitchFactorTemp;
    /// <summary>
    /// A countdown in seconds. While it is above zero the pour loop plays, and when it reaches zero
    /// or below the loop is stopped.
    /// </summary>
    public float PourSoilPlayTime = 0;
    
    public AudioClip TouchGround;        //碰撞地面
    public float TouchGroundVolume = 1;
    public float TouchGroundPitchFactor = 1;
    public float TouchGroundPitchFactorTemp;

    public AudioClip TouchWater;          //碰撞水面
    public float TouchWaterVolume = 1;
    public float TouchWaterPitchFactor = 1;
    public float TouchWaterPitchFactorTemp;

    private AudioSource ExcavatorOnFireSource;
    private AudioSource ExcavatorOnMoveSource;
    private AudioSource DugGroundSource;
    private AudioSource ExcavatorTurnSource;
    private AudioSource HandUpDownSource;
    private AudioSource PourSoilSource;
    private AudioSource TouchGroundSource;
    private AudioSource TouchWaterSource;

    private bool canPlayerExcavatorOnMove = true;
	static SoundController instance;
    public static SoundController Instance
    {
        get
        {
            return instance;
        }
    }
	void Awake () {
	    instance = this;
        // The countdown is cleared so a new scene does not start with pouring audio.
        PourSoilPlayTime = 0;
	}

    AudioSource CreateAudioSource ( AudioClip clip , bool loop , bool playImmediately , Vector3 position )
    {
        GameObject audioGo = new GameObject ( "audio" );

        audioGo.transform.parent = transform;
        audioGo.transform.localPosition = position;
        audioGo.transform.localRotation = Quaternion.identity;

        audioGo.AddComponent ( typeof ( AudioSource ) );
        audioGo.GetComponent<AudioSource> ( ).clip = clip;
        audioGo.GetComponent<AudioSource> ( ).playOnAwake = false;

        if (loop)
        {
            // Looping sources start silent. Their audible level comes only from Update, which
            // avoids a burst of sound before the first frame.
            audioGo.GetComponent<AudioSource>().volume = 0;
            audioGo.GetComponent<AudioSource> ( ).loop = loop;
        }
        else
        {
            audioGo.GetComponent<AudioSource>().loop = false;
        }

        if(playImmediately)
        {
            audioGo.GetComponent<AudioSource>().Play();
        }

        // All sources sit at this controller's position because every caller in Start passes
        // Vector3.zero.
        return audioGo.GetComponent<AudioSource> ( );
    }

	// Use this for initialization
	void Start () {
        // Start runs after Awake, so Instance is already set. These sources exist only from Start
        // onward, and Update relies on them.
        ExcavatorOnFireSource = CreateAudioSource ( ExcavatorOnFire , true , true , Vector3.zero );
        ExcavatorOnMoveSource = CreateAudioSource ( ExcavatorOnMove , true , true , Vector3.zero );
        DugGroundSource = CreateAudioSource ( DugGround , true , true , Vector3.zero );
        ExcavatorTurnSource = CreateAudioSource ( ExcavatorTurn , true , true , Vector3.zero );
        HandUpDownSource = CreateAudioSource ( HandUpDown , true , true , Vector3.zero );
        // The pour loop is created stopped. Update starts it only while PourSoilPlayTime is
        // positive.
        PourSoilSource = CreateAudioSource ( PourSoil , true , false , Vector3.zero );
        TouchGroundSource = CreateAudioSource ( TouchGround , false , false , Vector3.zero );
        TouchWaterSource = CreateAudioSource ( TouchWater , false , false , Vector3.zero );
        
	}
	
    // Update is called once per frame
    void Update () {

        // Sound plays only when the saved setting is on and NGUI_GameState allows it. Otherwise
        // every loop is muted but left playing.
        if (GameSave.instance.sound && NGUI_GameState.CanPlaySound())
        {
            // The pitch is the base factor plus a tenth of the offset: a factor of 1 with an
            // offset of 2 gives 1.2.
            ExcavatorOnFireSource.pitch = ExcavatorOnFirePitchFactor + ExcavatorOnFirePitchFactorTemp * 0.1f;
            ExcavatorOnFireSource.volume = ExcavatorOnFireVolume;

            if (CanPlayerExcavatorOnMove)
            {
				ExcavatorOnMoveSource.pitch = ExcavatorOnMovePitchFactor + ExcavatorOnMovePitchFactorTemp * 0.1f;
                ExcavatorOnMoveSource.volume = ExcavatorOnMoveVolume;
            }
            else
            {
				ExcavatorOnMoveSource.pitch = ExcavatorOnMovePitchFactor + ExcavatorOnMovePitchFactorTemp * 0.1f;
                ExcavatorOnMoveSource.volume = 0;
            }

            DugGroundSource.pitch = DugGroundPitchFactor;
            DugGroundSource.volume = DugGroundVolume;

            // This offset is not scaled, so a factor of 1 plus an offset of 0.5 gives a pitch of
            // 1.5.
            ExcavatorTurnSource.pitch = ExcavatorTurnPitchFactor + ExcavatorTurnPitchFactorTemp;
            ExcavatorTurnSource.volume = ExcavatorTurnVolume;

            HandUpDownSource.pitch = HandUpDownPitchFactor + HandUpDownPitchFactorTemp;
            HandUpDownSource.volume = HandUpDownVolume;

            if (PourSoilPlayTime > 0)
            {
                // The pour clip is restarted only if it has stopped, so a clip that is already
                // playing is not cut off while the timer runs.
                if (!PourSoilSource.isPlaying)
                {
                    PourSoilSource.Play();
                }

                PourSoilSource.pitch = PourSoilPitchFactor;
                PourSoilSource.volume = PourSoilVolume;

                // With a timer of 2, the pour sound lasts about two seconds of frames.
                PourSoilPlayTime -= Time.deltaTime;
            }
            else
            {
                PourSoilSource.volume = 0;
                PourSoilSource.Stop();
            }
        }
        else
        {
            ExcavatorOnFireSource.pitch = ExcavatorOnFirePitchFactor + ExcavatorOnFirePitchFactorTemp * 0.1f;
            ExcavatorOnFireSource.volume = 0;

            DugGroundSource.pitch = DugGroundPitchFactor;
            DugGroundSource.volume = 0;

            ExcavatorTurnSource.pitch = ExcavatorTurnPitchFactor + ExcavatorTurnPitchFactorTemp;
            ExcavatorTurnSource.volume = 0;

            HandUpDownSource.pitch = HandUpDownPitchFactor + HandUpDownPitchFactorTemp;
            HandUpDownSource.volume = 0;

            ExcavatorOnMoveSource.pitch = ExcavatorOnMovePitchFactor + ExcavatorOnMovePitchFactorTemp * 0.1f;
            ExcavatorOnMoveSource.volume = 0;

            // The pour timer is not decremented while muted, so any remaining pouring time resumes
            // once sound is allowed again.
            PourSoilSource.volume = 0;
        }

    }

    public void PlayColliderFloor()
    {
        // Only the saved sound setting is checked here. The TouchGround clip plays through
        // NGUITools at full volume and pitch, not through the source created in Start.
        if (GameSave.instance.sound) NGUITools.PlaySound(this.TouchGround, 1f, 1f);
    }

    public void PlayerTouchWater ( )
    {
        if (GameSave.instance.sound) NGUITools.PlaySound(this.TouchWater, 1f, 1f);
    }
}
