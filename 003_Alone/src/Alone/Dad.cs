/*
 * A seated father who changes the TV channel on a countdown until Sleep is called; after that he
 * snores and gives off Z particles instead. Sleeping is derived from whether a snoring sound
 * instance exists. Update keeps that sound at the room's volume and runs either the particle
 * branch or the channel-change branch. Sleep also clears the living room side door's OpenAction.
 */
using System;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Dad : Speaker
	{
        private PixSoundInstance sleepSound;
        private PixParticleSystem sleepParticleSystem;

        /// <summary>
        /// TV must be set before the first countdown runs out, because Update calls ChangeChannel
        /// on it.
        /// </summary>
        public TV TV { get; set; }
        public float ChangeChannelSeconds { get; set; }
        public bool Sleeping
        {
            get { return sleepSound != null; }
        }

		public Dad()
            : base()
		{
            Animation = new PixAnimation(PixGame.Instance.GetImage("Dad"),
                2 * 8 * PixGame.PixelScale,3 * 6 * PixGame.PixelScale);
            Animation.AddSequence("Sit", new int[] { 0 }, 0);
            Animation.AddSequence("ChangeChannel", new int[] { 1, 0 }, 2.4f);
			Animation.AddSequence("Sleep", new int[] { 2 }, 0);

            sleepParticleSystem = new PixParticleSystem(PixGame.Instance.GetImage("Z"),
                PixGame.PixelScale / 3 * 8, PixGame.PixelScale / 3 * 8, 10);
            sleepParticleSystem.AddParticleType("Z", new SimplePhysicsParticle()
            {
                Frames = new int[] { 0 },
                Duration = 1,
                DurationRand = 0.5f,
                DX = -5 * PixGame.PixelScale,
                DY = -3 * PixGame.PixelScale,
                VelocityRand = 2 * PixGame.PixelScale,
                Gravity = 0,
                Fade = true
            });
		}

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Sit");
        }

		public override void Update(float secondsElapsed)
		{
            base.Update(secondsElapsed);
			ChangeChannelSeconds -= secondsElapsed;

            if (sleepSound != null)
                sleepSound.SetVolume(Room.Volume);

            if (Sleeping)
            {
                // Emits a Z only on updates where the random draw is below 0.04, placed near the
                // head at offsets of 5 and 3 pixel scales.
                if (PixGameBase.Random.Next() < 0.04f)
                {
                    sleepParticleSystem.Emit("Z", X + 5 * PixGame.PixelScale,
                        Y + 3 * PixGame.PixelScale, Depth - 0.01f);
                }
                sleepParticleSystem.Update(secondsElapsed);
            }
            else
            {
                if (ChangeChannelSeconds < 0)
                {
                    Animation.PlaySequence("ChangeChannel", 0, true);
                    TV.ChangeChannel();
					AloneGame.Instance.Player.UpdateContext();
                    // The next wait is 5 seconds plus five times the draw; a draw of 0.5 gives 7.5
                    // seconds.
                    ChangeChannelSeconds = 5.0f + PixGameBase.Random.Next() * 5;
                }
            }
		}

        public override void Draw()
		{
            base.Draw();
            sleepParticleSystem.Draw();
		}

        public void Sleep()
        {
            // Room must be set here, since the volume comes from Room.Volume; nothing in this
            // class clears sleepSound, so once started the sleep state lasts.
            sleepSound = PixGame.Instance.StartSound("Snoring", true);
            sleepSound.SetVolume(Room.Volume);
            Animation.PlaySequence("Sleep");
			// Now it's safe to open the side door
			(AloneGame.Instance.GetRoom("LivingRoom") as LivingRoom).SideDoor.OpenAction = null;
        }
	}
}
