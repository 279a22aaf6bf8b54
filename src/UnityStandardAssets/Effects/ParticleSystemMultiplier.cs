/*
 * Scales the start size, speed and lifetime of every child particle system by multiplier, restarts
 * them, then fast-forwards the brilho system.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        

        // a simple script to scale the size, speed and lifetime of a particle system
        public GameObject brilho;
        public float multiplier = 1;


        private void Start()
        {
            ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem system in systems)
            {
                system.startSize *= multiplier;
                system.startSpeed *= multiplier;
                // Lerp at the halfway point gives (multiplier+1)/2, so a multiplier of 2 makes
                // lifetime 1.5 times longer.
                system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
                system.Clear();
                system.Play();
            }

            ParticleSystem particulasBrilho = brilho.GetComponent<ParticleSystem>();

            // Advances brilho to two seconds before its duration ends.
            particulasBrilho.Simulate(particulasBrilho.duration - 2.0f);
        }


    }
}
