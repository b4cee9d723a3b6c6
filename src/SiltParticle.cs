/*
 * Drives a dust effect around this object's particle system. Each particle collision sets a
 * one-second lifetime. Update keeps the separate dust-storm object active and emitting while that
 * time runs down, then deactivates it, stops emission and clears its particles. Other code starts
 * and stops the main system and sets the dust position and emission rate through the public
 * methods.
 */
using UnityEngine;

public class SiltParticle : MonoBehaviour {

	private ParticleSystem myParticleSystem;
	public GameObject dustStormParticle;
	private float dustLiveTime;

	// Use this for initialization
	void Start () {
		dustLiveTime = 0f;
		myParticleSystem = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Once the time has run out, the dust object is shut down, but only once, when it is still
		// active.
		if( dustLiveTime <= 0f )
		{
			if( dustStormParticle.activeSelf )
			{
				dustStormParticle.SetActive( false );
				ParticleEmitter particleEmitter = dustStormParticle.GetComponent<ParticleEmitter>();
				particleEmitter.emit = false;
				particleEmitter.ClearParticles();
			}
			return;
		}
		else
		{
			dustLiveTime -= Time.deltaTime;
			if( !dustStormParticle.activeSelf )
			{
				dustStormParticle.SetActive( true );
				ParticleEmitter particleEmitter = dustStormParticle.GetComponent<ParticleEmitter>();
				particleEmitter.emit = true;
			}
		}
	}

	public void PlayParticle()
	{
		if( !myParticleSystem.isPlaying )
		{
			myParticleSystem.Stop();
		}
		myParticleSystem.Play();
	}

	public void SetFallPoint( Vector3 pos )
	{
		dustStormParticle.transform.position = pos;
	}

	public bool ParticleIsPlaying()
	{
		return myParticleSystem.isPlaying;
	}

	public void StopParticle()
	{
		if( myParticleSystem.isPlaying )
		{
			myParticleSystem.Stop();
		}
	}

	public void SetMinEmission( float emission )
	{
		// This and SetMaxEmission write the same rate, so the later call wins, and the sign is
		// dropped: -30 becomes 30.
		myParticleSystem.emissionRate = Mathf.Abs( emission );
	}

	public void SetMaxEmission( float emission )
	{
		myParticleSystem.emissionRate = Mathf.Abs( emission );
	}

	void OnParticleCollision( GameObject other )
	{
		// Repeated collisions refresh the time rather than adding to it, so the dust lasts one
		// second after the last hit.
		dustLiveTime = 1f;
	}
}
