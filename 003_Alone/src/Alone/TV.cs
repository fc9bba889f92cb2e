/*
 * Television that starts playing when added to the game, picks channels at random and switches to
 * static once broken. Each channel's sound instance is cached per set, so a channel resumes where
 * it was paused. Turning the set off while Dad is awake sets his ChangeChannelSeconds to 0.5.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class TV : InteractableEntity
    {
		/// <summary>
		/// Shared by every TV; the three channels have equal weights.
		/// </summary>
		private static RandomBucket<string> channelBucket = new RandomBucket<string>(PixGameBase.Random)
			.Add("TVNews", 1)
			.Add("TVSitcom", 1)
			.Add("TVAd", 1);

		private PixSoundInstance tvSound;
		private string lastChannel;

		public bool Broken { get; private set; }

		public Dad Dad { get; set; }

		public bool On
		{
			get { return tvSound != null; }
			// The assigned value is ignored and the setter toggles. It pauses rather than stops
			// the sound so the cached instance can be resumed later.
			set
			{
				if (tvSound != null)
				{
					tvSound.Pause();
					tvSound = null;
                    PixGame.Instance.PlaySound("Click");
					Animation.PlaySequence("Off");

                    if (!Dad.Sleeping)
                    {
                        Dad.ChangeChannelSeconds = 0.5f;
                    }
				}
				else
				{
					ChangeChannel();
				}
			}
		}

		public override string ActionString
		{
			get { return On ? "Turn TV Off" : "Turn TV On"; }
		}

		Dictionary<string, PixSoundInstance> channelSounds = new Dictionary<string, PixSoundInstance>();

		public TV()
		{
			this.Animation = new PixAnimation(PixGame.Instance.GetImage("TV"), 11 * PixGame.PixelScale, 14 * PixGame.PixelScale);
			Animation.AddSequence("Play", new int[] { 0, 2, 1, 2, 1, 2, 0, 1, 2 }, 3, true);
			Animation.AddSequence("Off", new int[] { 2 }, 0, false);
			this.Broken = false;
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);
			On = !On;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			ChangeChannel();
		}

		public void Break()
		{
			Broken = true;

			// When the set is off, nothing changes now; ChangeChannel starts static the next time
			// it is turned on.
			if (tvSound != null)
			{
				tvSound.Stop();
				ChangeChannel();
			}
		}

		public void ChangeChannel()
		{
			if (tvSound != null)
			{
				if (Broken) { tvSound.Stop(); }
				else { tvSound.Pause(); }
			}

			if (Broken)
			{
				tvSound = PixGame.Instance.StartSound("Static", true);
			}
			else
			{
				string chosenSound;
				// Redraws until the pick differs from the last channel, so with three equal
				// choices each draw succeeds two times in three.
				do
				{
					chosenSound = channelBucket.Choose();
				} while (chosenSound == lastChannel);
				lastChannel = chosenSound;

				if (channelSounds.ContainsKey(chosenSound))
				{
					tvSound = channelSounds[chosenSound];
					tvSound.Resume();
				}
				else
				{
					tvSound = PixGame.Instance.StartSound(chosenSound, true);
					channelSounds[chosenSound] = tvSound;
				}
			}

			tvSound.SetVolume(Room.Volume);
			Animation.PlaySequence("Play");
			PixGame.Instance.PlaySound("Click", Room.Volume);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (tvSound != null)
			{
				tvSound.SetVolume(Room.Volume);
			}
		}
	}
}
