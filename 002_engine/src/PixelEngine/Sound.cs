using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// A single instance of a PixSound. Only hold one of these at a time and the instance of PixSound will stop playing when the garbage collector deletes this PixSoundInstance.
    /// You may or may not supply the 3D position, forward, and right vectors. If you do not supply this, the instance will be 2D.
    /// </summary>
    public class PixSoundInstance
    {
        public static AudioListener AudioListener;
        /// <summary>
        /// One emitter is shared by every instance, so its position only holds for the Apply3D call
        /// that set it.
        /// </summary>
        private static AudioEmitter audioEmitter;

        static PixSoundInstance()
        {
            AudioListener = new AudioListener();
            audioEmitter = new AudioEmitter();

            // This is a global SoundEffect setting, so it affects every sound played, not only
            // PixSound.
            SoundEffect.DistanceScale = 5;
        }

        /// <summary>
        /// Internal so that PixSound can swap in a fresh SoundEffectInstance when it recycles this
        /// wrapper.
        /// </summary>
        internal SoundEffectInstance instance;

        /// <summary>
        /// Determines if the sound instance is playing.
        /// </summary>
        public bool IsPlaying
        {
            get { return instance.State == SoundState.Playing; }
        }

        /// <summary>
        /// Determines if the sound instance has had its underlying resources disposed of by the garbage collector.
        /// </summary>
        public bool IsDisposed
        {
            get { return instance.IsDisposed; }
        }

        public PixSoundInstance(SoundEffectInstance instance)
        {
            this.instance = instance;
        }

        /// <summary>
        /// Play the sound.
        /// </summary>
        /// <param name="loop">Should this sound loop after playing once?</param>
        public void Play(bool loop)
        {
            instance.IsLooped = loop;
            instance.Play();
        }

        /// <summary>
        /// Stops playing the sound.
        /// </summary>
        public void Stop()
        {
            instance.Stop();
        }

        /// <summary>
        /// Pauses the sound.
        /// </summary>
        public void Pause()
        {
            instance.Pause();
        }

        /// <summary>
        /// Resume the sound.
        /// </summary>
        public void Resume()
        {
            instance.Resume();
        }

        /// <summary>
        /// Sets the volume on the this sound instance separate from the PixSound level volume.
        /// </summary>
        /// <param name="volume">The new volume.</param>
        public void SetVolume(float volume)
        {
            instance.Volume = volume;
        }

        /// <summary>
        /// Applies 3D sound, using the specified position for the emitter (eg. source of the sound).
        /// You can only apply one 3D sound per instance of PixSound. Calling again will override the previous sound.
        /// </summary>
        /// <param name="position">The location of the sound to source the sound. This is in world units, not 2D units you would typically use.</param>
        public void Apply3D(Vector3 position)
        {
            // Set immediately before applying because the emitter is shared and another instance
            // may have moved it.
            audioEmitter.Position = position;
            instance.Apply3D(PixSoundInstance.AudioListener, audioEmitter);
        }
    }

    /// <summary>
    /// A sound that can be played. Contains multiple instances of the sound to be played at multiple times.
    /// </summary>
    public class PixSound
    {
        private string name;
        private SoundEffect soundEffect;

        private int maxInstances = 5;
        /// <summary>
        /// The number of simultaneous instances of the sound to play.
        /// </summary>
        public int MaxInstances
        {
            get { return maxInstances; }
            set { maxInstances = value; }
        }

        private bool recycleOnStop = true;

        /// <summary>
        /// Should this recycle instances that have recently stopped playing as a source of a new instance if the max instances has been reached?
        /// </summary>
        public bool RecycleOnStop
        {
            get { return recycleOnStop; }
            set { recycleOnStop = value; }
        }


        private List<PixSoundInstance> instances = new List<PixSoundInstance>();

        public string Name { get { return name; } set { name = value; } }
        public SoundEffect SoundEffect { get { return soundEffect; } set { soundEffect = value; } }

        /// <summary>
        /// Create a new PixSound instance.
        /// </summary>
        /// <param name="name">The name of the sound.</param>
        /// <param name="soundEffect">The SoundEffect to use as a backing instance this class. The games content manager should load this sound effect.</param>
        public PixSound(string name, SoundEffect soundEffect)
        {
            this.name = name;
            this.soundEffect = soundEffect;
        }

        /// <summary>
        /// Play the sound.
        /// </summary>
        public void Play()
        {
            // Plays without a PixSoundInstance, so it does not count against MaxInstances.
            soundEffect.Play();
        }

        /// <summary>
        /// Play the sound at a specific volume.
        /// </summary>
        /// <param name="volume">The volume to play the sound at.</param>
        public void Play(float volume)
        {
            soundEffect.Play(volume, 0, 0);
        }


        /// <summary>
        /// Creates a new instance of this sound if the instance count has been met. Returns null otherwise.
        /// </summary>
        /// <returns>An instance of the sound or null if the MaxInstances has been reached.</returns>
        public PixSoundInstance CreateInstance()
        {
            // Wrappers are never removed from the list. Once MaxInstances exist, every later call
            // must recycle or return null. Lowering MaxInstances below the count removes nothing.
            if (instances.Count < maxInstances)
            {
                PixSoundInstance instance = new PixSoundInstance(soundEffect.CreateInstance());
                instances.Add(instance);
                return instance;
            }
            else
            {
                foreach (PixSoundInstance instance in instances)
                {
                    // A recycled wrapper may still be held by an earlier caller. That handle now
                    // controls the new sound.
                    if (recycleOnStop && !instance.IsPlaying)
                    {
                        // The stopped instance is disposed and replaced, so its volume, looping
                        // and 3D settings do not carry over.
                        instance.instance.Dispose();
                        instance.instance = soundEffect.CreateInstance();
                        return instance;
                    }
                }
            }


            return null;
        }
    }
}
