using UnityEngine;

public class ParticleAttractor : MonoBehaviour {

    public ParticleSystem[] systems;
    public  float radius = 10f;
    public  float power = 1f;
    public  float maxPower = 100f;
    public  float speed = 5f;
	
	void Update () {
        foreach (var system in systems)
        {
            var trans = system.transform;

            // Extract all the particles from the system system...
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[system.particleCount];
            system.GetParticles(particles);

            // The loop bound is particleCount, which matches the array length only because both
            // were read in the same frame.
            for (int i = 0; i < system.particleCount; i++)
            {
                var position = particles[i].position; //as if this.transform.position and particle.position were both in the same 'space'

                Debug.DrawLine(position, transform.position, new Color(1f, 0.5f, 0.5f, 0.25f));

                //calc forces
                var forceDirection = transform.position - position;
                // Intensity falls linearly from power/maxPower at the attractor to zero at radius,
                // and goes negative beyond radius. E.g. distance 5, radius 10, power 1, maxPower
                // 100 gives 0.005.
                var forceIntensity = (1 - forceDirection.magnitude/radius) * power / maxPower;

                forceDirection.Normalize();


                //add force
                particles[i].velocity = Vector3.Lerp(particles[i].velocity, forceDirection * speed, forceIntensity*Time.deltaTime);

                // Particles within 20 units are killed by zeroing their lifetime, so with the
                // default radius of 10 every attracted particle dies before it can reach the
                // center.
                if (Vector3.Distance(particles[i].position, transform.position) < 20)
                {
                    particles[i].remainingLifetime = 0f;
                }
            }

            // Update the system with the new state of particles and finalize
            system.SetParticles(particles, particles.Length);
        }
    }
}
