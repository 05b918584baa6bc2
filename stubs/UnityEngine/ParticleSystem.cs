// Stand-in for the Unity engine: particle systems keep their settings, play state and the particles set on them; none are emitted or drawn.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Vector3 axisOfRotation { get; set; }
            public float angularVelocity { get; set; }
            public float rotation { get; set; }
            public float size { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public Color32 color { get; set; }
            public uint randomSeed { get; set; }
        }

        [Serializable]
        internal sealed class Settings
        {
            internal float simulationSpeed = 1f, startSize = 1f, startDelay;
            internal bool loop = true;
            internal SkinnedMeshRenderer skinnedMeshRenderer;
        }

        // Like Unity's modules, a copy of the struct writes through to its particle system.
        public struct MainModule
        {
            internal Settings s;
            public float simulationSpeed { get { return s.simulationSpeed; } set { s.simulationSpeed = value; } }
            public bool loop { get { return s.loop; } set { s.loop = value; } }
            public float startSize { get { return s.startSize; } set { s.startSize = value; } }
            public float startSizeMultiplier { get { return s.startSize; } set { s.startSize = value; } }
            public float startDelay { get { return s.startDelay; } set { s.startDelay = value; } }
        }
        public struct ShapeModule
        {
            internal Settings s;
            public SkinnedMeshRenderer skinnedMeshRenderer { get { return s.skinnedMeshRenderer; } set { s.skinnedMeshRenderer = value; } }
        }

        readonly Settings settings = new Settings();
        Particle[] particles = new Particle[0];
        bool playing, paused;

        public MainModule main { get { return new MainModule { s = settings }; } }
        public ShapeModule shape { get { return new ShapeModule { s = settings }; } }
        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing; } }
        public int particleCount { get { return particles.Length; } }

        public void Play() { playing = true; paused = false; }
        public void Pause() { if (playing) paused = true; }
        /// <summary>
        /// The particles are dropped at once, whereas Unity's Stop by default only stops emitting
        /// and lets live particles run out their lifetime.
        /// </summary>
        public void Stop() { playing = paused = false; particles = new Particle[0]; }
        /// <summary>
        /// Particles set here never move, age or die, so particleCount stays at size until Stop or
        /// the next call, unlike Unity, which keeps simulating them.
        /// </summary>
        public void SetParticles(Particle[] particles, int size) { this.particles = new Particle[size]; Array.Copy(particles, this.particles, size); }
        public int GetParticles(Particle[] particles) { int n = Math.Min(particles.Length, this.particles.Length); Array.Copy(this.particles, particles, n); return n; }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
    }
}
