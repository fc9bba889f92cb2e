/*
 * A mother who talks on the phone, with a looping phone sound kept at the room's volume. DrinkWine
 * ends the call, switches her to drinking, has her speak a line and marks her as Distracted.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Mom : Speaker
	{
        private PixSoundInstance phoneSound;

        public bool Distracted { get; private set; }

        public Mom()
            : base()
		{
            Animation = new PixAnimation(PixGame.Instance.GetImage("Mom"),
                9 * PixGame.PixelScale,14 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0);
			Animation.AddSequence("StandPhone", new int[] { 1, 2, 2, 1, 3, 1, 1, 2 }, 1.8f, true);
            Animation.AddSequence("DrinkWine", new int[] { 4, 5 }, 0.6f, true);
		}

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("StandPhone");
            phoneSound = PixGame.Instance.StartSound("MomPhone", true);
            phoneSound.SetVolume(Room.Volume);
        }

        public void DrinkWine()
        {
            phoneSound.Stop();
            // Clearing the field stops Update from touching the stopped sound; a second DrinkWine
            // call would then throw on the null field.
            phoneSound = null;
            Animation.PlaySequence("DrinkWine");
			SayText("Thanks, honey!\nGo on upstairs if you like.", 3f);
            Distracted = true;
        }

		public override void Update(float secondsElapsed)
		{
            base.Update(secondsElapsed);
            if (phoneSound != null)
                phoneSound.SetVolume(Room.Volume);
		}
	}
}
