using UnityEngine;

/// <summary>
/// 跳动的水滴
/// </summary>
public class DroppingWater : MonoBehaviour {
    private ParticleSystem particleSystem;
    // Use this for initialization
    void Awake()
    {
        particleSystem = this.GetComponent<ParticleSystem>();
    }
    /// <summary>
    /// 播放跳动的水滴
    /// </summary>
    public void PlayDroppingWater()
    {
        // Stopping first means each call restarts the drip effect instead of continuing the
        // current one.
        StopDroppingWater();
        particleSystem.Play();
    }
    /// <summary>
    /// 停止跳动的水滴
    /// </summary>
    public void StopDroppingWater()
    {
        if (particleSystem.isPlaying)
        {
            particleSystem.Stop();
        }
    }
}
