using System;
using UnityEngine;

/// <summary>
/// The weather effects (rain, snow) that StartStopParticles switches on and off.
/// </summary>
public class WeatherParticles : MonoBehaviour
{
    /// <summary>
    /// One effect. Its emit flag, the legacy ParticleEmitter's, switches the system's emission.
    /// </summary>
    [Serializable]
    public class Emitter
    {
        public ParticleSystem particles;

        public bool emit
        {
            get { return particles.emission.enabled; }
            set
            {
                ParticleSystem.EmissionModule emission = particles.emission;
                emission.enabled = value;
            }
        }
    }

    public Emitter[] myParticles;
}
