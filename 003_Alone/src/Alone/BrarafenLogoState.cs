/*
 * Splash state that draws a logo as particles and then hands over to the Intro state. The
 * constructor turns the logo into a mask, centers it and registers two particle types. It scripts
 * four steps: a fade with static particles forming the logo, then displacement plus a looping
 * static sound, then a glass-break sound as the logo scatters into falling, fading particles, then
 * the switch to Intro. Start adds the particle system and starts the script, Update advances it
 * and lets Interrupt skip to Intro, and Stop removes the particles.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Alone
{
    public class BrarafenLogoState : PixGameState
    {
        private ScriptedSequence sequence;
        private LogoParticleSystem logoParticleSystem;
        private StaticParticle staticParticle;
        /// <summary>
        /// Assigned only when the second step starts, so it is null if Interrupt is pressed before
        /// then.
        /// </summary>
        private PixSoundInstance staticSound;

        public BrarafenLogoState()
        {
            PixImage logo = PixGame.Instance.GetImage("BrarafenSoftware");
            PixMask logoMask = new PixMask(logo);

            int size = PixGame.PixelScale;
            // Centers the scaled logo. Example: screen width 320 and logo width 40 at scale 4
            // gives (320 - 160) / 2 = 80 for xOffset.
            int xOffset = (PixGame.Instance.ScreenWidth - logo.Width * size) / 2;
            int yOffset = (PixGame.Instance.ScreenHeight - logo.Height * size) / 2;

            logoParticleSystem = new LogoParticleSystem(size);
            logoParticleSystem.DrawShadows = false;

            staticParticle = new StaticParticle();
            // The same StaticParticle instance is registered with the system and later changed by
            // the second step, which raises Displacement from 0 to size * 2.
            staticParticle.Displacement = 0;

            logoParticleSystem.AddParticleType("Static", staticParticle);
            // LogoFade particles get a negative DY of 30 scaled pixels, spread by VelocityRand,
            // and are pulled back down by Gravity. They fade over a Duration of 4 with a random
            // part of 1, and BaseY is set to the logo's bottom edge.
            logoParticleSystem.AddParticleType("LogoFade",
                new SimplePhysicsParticle()
                {
                    Duration = 4f,
                    DurationRand = 1f,
                    DX = 0,
                    DY = -(PixGame.PixelScale * 30),
                    VelocityRand = PixGame.PixelScale * 30,
                    Gravity = PixGame.PixelScale * 40,
                    BaseY = yOffset + logo.Height * size,
                    Fade = true
                });


            // The step lengths 2, 2 and 5 seconds come before the last step, whose length of 0
            // holds only the state change.
            sequence = new ScriptedSequence();
            sequence.Steps = new SequenceStep[]
            {

                new SequenceStep()
                {
                    StepLengthSeconds = 2.0f,
                    StartAction = () =>
                    {
                        AloneGame.Instance.Fade(1.0f, 0.0f, 0.02f);
                        logoParticleSystem.EmitParticles("Static", logoMask , xOffset, yOffset);
                    }
                },

                new SequenceStep()
                {
                    StepLengthSeconds = 2.0f,
                    StartAction = () =>
                    {
                        staticParticle.Displacement = size * 2;
                        staticSound = PixGame.Instance.StartSound("Static",true);
                    },
                },

                new SequenceStep()
                {
                    StepLengthSeconds = 5.0f,
                    StartAction = () =>
                    {
                        // Relies on the second step having already assigned staticSound.
                        staticSound.Stop();
                        PixGame.Instance.PlaySound("GlassBreak");
                        logoParticleSystem.EmitParticles("LogoFade", logoMask , xOffset, yOffset, true,0.6f);
                    }
                },

                new SequenceStep()
                {
                    StepLengthSeconds = 0,
                    StartAction = () =>
                    {
                        PixGame.Instance.SetGameState("Intro");
                    },
                }
            };
        }

        public override void Start()
        {
            base.Start();
            PixGame.Instance.BackgroundColor = PixColor.Black;
            PixGame.Instance.AddObject(logoParticleSystem);
            sequence.Start();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            sequence.Update(secondsElapsed);
            // Runs after the sequence update, so a step that begins this frame still fires before
            // the skip. The null check covers a skip within the first two steps.
            if (PixGameBase.InputManager.WasPressed("Interrupt"))
            {
                if (staticSound != null)
                {
                    staticSound.Stop();
                }
                // Clearing the pressed input keeps this same press from being seen again after the
                // switch to Intro.
                PixGameBase.InputManager.ClearPressed();
                PixGame.Instance.SetGameState("Intro");
            }
        }

        public override void Stop()
        {
            base.Stop();
            // Matches the AddObject in Start, so the logo particles do not stay in the game once
            // the state changes.
            PixGame.Instance.RemoveObject(logoParticleSystem);
        }
    }
}
