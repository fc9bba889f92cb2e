/*
 * Plays the opening cut scene. A bus full of animated kids bobs inside a letterbox while a
 * scripted sequence fades the scene in, has the girl open her window and sigh, fades out, stops
 * the bus, shows title credits and then switches to InGame. IntroGameState adds the sequence and
 * starts with the overlay opaque. AddedToGame builds the scene, and each Update first checks for a
 * skip, then advances the sequence, then bobs the camera and matches the bus volume to the fade.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
    public class IntroSequence : PixObject
    {
        /// <summary>
        /// While this is true, Update bobs the camera and ties the bus volume to the overlay; the
        /// credits step clears it once the bus scene has been removed.
        /// </summary>
        private bool doBus = true;
        private ScriptedSequence introSequence = new ScriptedSequence();
        private PixDrawable schoolBus;
        private GirlOnBus girlOnBus;
        /// <summary>
        /// Holds the looping bus sound; it becomes null once the bus-stop step has stopped it, so
        /// later code checks for null first.
        /// </summary>
        private PixSoundInstance busSound;
        private float desiredX;
        private float desiredY;
        private float currentX;
        private float currentY;
        private FadeCredits introCredits;
        private PixText pressStartText;
        private bool pressStartVisible;

        public IntroSequence()
        {
            // The StepLengthSeconds values before the credits step sum to 24.5 (1 + 10 + 1 + 3 + 3
            // + 1.5 + 5).
            introSequence.Steps = new SequenceStep[] {       
                new SequenceStep
                {
                    StepLengthSeconds = 1
                },
                new SequenceStep
                {
                    StepLengthSeconds = 10,
                    StartAction = () =>
                    {
                        // Only the desired alpha is set here, unlike the credits step, which sets
                        // the current alpha as well.
                        AloneGame.Instance.DesiredOverlayAlpha = 0;
                    },
                }, 
                new SequenceStep
                {
                    StepLengthSeconds = 1,
                    StartAction = () =>
                    {
                        girlOnBus.Animation.PlaySequence("StartOpen");
                    },
                },      
                new SequenceStep
                {
                    StepLengthSeconds = 3,
                    StartAction = () =>
                    {
                        girlOnBus.Animation.PlaySequence("EndOpen");
                        PixGame.Instance.PlaySound("OpenWindow");  
                    },
                },  
                new SequenceStep
                {
                    StepLengthSeconds = 3,
                    StartAction = () =>
                    {
                        girlOnBus.SayText("<sigh>", 2.0f);
                    },
                },   
                new SequenceStep
                {
                    StepLengthSeconds = 1.5f,
                    StartAction = () =>
                    {
                        pressStartVisible = false;
                        PixGame.Instance.RemoveObject(pressStartText);
                        // Starts the fade back to an opaque overlay; because Update sets the bus
                        // volume to 1 minus CurrentOverlayAlpha, an alpha of 0.75 gives a volume
                        // of 0.25.
                        AloneGame.Instance.Fade(1, 0.01f);
                    },
                },            
                new SequenceStep
                {
                    StepLengthSeconds = 5,
                    StartAction = () =>
                    {
                        // The sound is stopped and nulled here so that Update and RemovedFromGame
                        // skip it from now on.
                        busSound.Stop();
                        busSound = null;
                        PixGame.Instance.PlaySound("BusStop");
                    },
                },
                new SequenceStep
                {                    
                    StartAction = () =>
                    {
                        doBus = false;
                        // Removes the bus, tires and kids but keeps this object so the sequence
                        // keeps updating; setting both alphas to 0 shows the credits at once.
                        PixGame.Instance.RemoveAllObjectsExcept(this);
                        AloneGame.Instance.CurrentOverlayAlpha = AloneGame.Instance.DesiredOverlayAlpha = 0;
                        PixGame.Instance.AddObject(introCredits);
                    },
                    FinishCheck = e => introCredits.Finished,
                },                                                                     
                new SequenceStep
                {
                    StartAction = () =>
                    {                        
                        PixGame.Instance.SetGameState("InGame");
                    },
                },
            };

            pressStartText = new PixText()
            {
                Font = PixGame.Instance.GetFont("LargeFont"),
                Text = "Press Start",                
            };
            // The text is centred horizontally and placed 60% of the way down the screen.
            pressStartText.X = (PixGame.Instance.ScreenWidth - pressStartText.Width) / 2;
            pressStartText.Y = PixGame.Instance.ScreenHeight * 0.6f;

            schoolBus = new PixDrawable()
            {
                Image = PixGame.Instance.GetImage("Schoolbus"),
                Depth = 0.6f,
                Scale = PixGame.PixelScale,
            };

            girlOnBus = new GirlOnBus();

            introCredits = new FadeCredits()
            {
                Credits = new string[] { "Quiet, Please!", "A Brarafen Software Game" }
            };
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            pressStartVisible = false;
            
            // Centres the bus on screen; every other sprite is placed at an offset from busX and
            // busY in multiples of PixelScale.
            float busX = (PixGame.Instance.ScreenWidth - schoolBus.Width) / 2;
            float busY = (PixGame.Instance.ScreenHeight - schoolBus.Height) / 2;

            schoolBus.X = busX;
            schoolBus.Y = busY;

            PixGame.Instance.BackgroundColor = PixColor.Black;
            PixGame.Instance.AddObject(schoolBus);

            BusTire tire = new BusTire();
            tire.X = busX + PixGame.PixelScale * 23;
            tire.Y = busY + PixGame.PixelScale * 63;
            PixGame.Instance.AddObject(tire);

            tire = new BusTire();
            tire.X = busX + PixGame.PixelScale * 117;
            tire.Y = busY + PixGame.PixelScale * 63;
            PixGame.Instance.AddObject(tire);

            // The sound starts at volume 0, and Update raises it as the overlay clears.
            busSound = PixGame.Instance.StartSound("Bus", true);
            busSound.SetVolume(0);

            desiredY = 0;

            // The girl sits at x offset 63, in the gap between the kids at 41 and 85; the seats
            // run every 22 units from -3 to 129.
            girlOnBus.X = busX + PixGame.PixelScale * 63;
            girlOnBus.Y = busY + PixGame.PixelScale * 14;

            //  Sit
            girlOnBus.Animation.PlaySequence("Sit");

            PixGame.Instance.AddObject(girlOnBus);

            KidOnBus kidOnBus = new KidOnBus();
            kidOnBus.X = busX + PixGame.PixelScale * -3;
            kidOnBus.Y = busY + PixGame.PixelScale * 14;
            kidOnBus.Animation.PlaySequence("Kid0");
            PixGame.Instance.AddObject(kidOnBus);

            kidOnBus = new KidOnBus();
            kidOnBus.X = busX + PixGame.PixelScale * 19;
            kidOnBus.Y = busY + PixGame.PixelScale * 14;
            kidOnBus.Animation.PlaySequence("Kid1");
            PixGame.Instance.AddObject(kidOnBus);

            kidOnBus = new KidOnBus();
            kidOnBus.X = busX + PixGame.PixelScale * 41;
            kidOnBus.Y = busY + PixGame.PixelScale * 14;
            kidOnBus.Animation.PlaySequence("Kid2");
            PixGame.Instance.AddObject(kidOnBus);

            kidOnBus = new KidOnBus();
            kidOnBus.X = busX + PixGame.PixelScale * 85;
            kidOnBus.Y = busY + PixGame.PixelScale * 14;
            kidOnBus.Animation.PlaySequence("Kid3");
            PixGame.Instance.AddObject(kidOnBus);

            kidOnBus = new KidOnBus();
            kidOnBus.X = busX + PixGame.PixelScale * 107;
            kidOnBus.Y = busY + PixGame.PixelScale * 14;
            kidOnBus.Animation.PlaySequence("Kid4");
            PixGame.Instance.AddObject(kidOnBus);

            kidOnBus = new KidOnBus();
            kidOnBus.X = busX + PixGame.PixelScale * 129;
            kidOnBus.Y = busY + PixGame.PixelScale * 14;
            kidOnBus.Animation.PlaySequence("Kid5");
            PixGame.Instance.AddObject(kidOnBus);

            // currentY starts at a random offset while desiredY is 0, so the camera begins the
            // scene already easing.
            currentX = 0;
            currentY = PixGame.Random.Next() * (PixGame.PixelScale * 2);

            doBus = true;

            // The visible area matches the bus's centred rectangle but is 2 * PixelScale shorter,
            // which crops the bus's bottom edge.
            AloneGame.Instance.LetterBox.SetVisibleArea(new Rectangle((PixGame.Instance.ScreenWidth - (int)schoolBus.Width) / 2, (PixGame.Instance.ScreenHeight - (int)schoolBus.Height) / 2, (int)schoolBus.Width, (int)schoolBus.Height - PixGame.PixelScale * 2));
            AloneGame.Instance.LetterBox.Visible = true;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // Covers a removal that happens before the bus-stop step, for example when the intro
            // is skipped.
            if (busSound != null)
            {
                busSound.Stop();
                busSound = null;
            }
        }


        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            
            // Touch builds skip on an Interrupt press; other builds skip on any initial input
            // while pressStartVisible is false. In both cases Update returns before advancing the
            // sequence.
            if (AloneGame.UseTouchInput)
            {
                if (PixGame.InputManager.WasPressed("Interrupt"))
                {
                    PixGame.Instance.SetGameState("InGame");
                    return;

                }
            }
            else
            {
                if (!pressStartVisible && PixGame.InputManager.GetInitialInput(true))
                {
                    PixGame.Instance.SetGameState("InGame");
                    return;
                }
            }

            introSequence.Update(secondsElapsed);

            if (doBus)
            {
                // The volume follows the inverse of the overlay, so the bus is silent while the
                // screen is covered and at full volume once it is clear.
                if (busSound != null)
                    busSound.SetVolume(1 - AloneGame.Instance.CurrentOverlayAlpha);

                // Occasionally picks a new bob target; the 0.05 threshold keeps retargeting rare
                // compared with the easing applied every update below.
                if (PixGame.Random.Next() < 0.05f)
                    desiredY = PixGame.Random.Next() * (PixGame.PixelScale * 2);


                // Closes 4% of the remaining gap each update: easing from 0 toward 10 gives 0.4,
                // then 0.784.
                currentY = PixUtil.Lerp(currentY, desiredY, 0.04f);

                // The camera gets the value truncated to whole pixels, while currentY keeps the
                // fraction so the easing continues.
                PixGame.Instance.CameraY = (int)currentY;            
            }
        }
    }    

    public class IntroGameState : PixGameState 
    {
        private IntroSequence introSequence = new IntroSequence();

        public override void Start()
        {
            base.Start();
            
            PixGame.Instance.AddObject(introSequence);
            // Both alphas start at 1, so the scene begins fully covered and the bus silent until
            // step two lowers the desired alpha.
            AloneGame.Instance.DesiredOverlayAlpha = AloneGame.Instance.CurrentOverlayAlpha = 1;
        }

        public override void Stop()
        {
            base.Stop();

            // IntroSequence.AddedToGame shows the letterbox, and it is hidden here whenever the
            // state stops.
            AloneGame.Instance.LetterBox.Visible = false;
        }

    }

    public class BusTire : AnimatedPixEntity
    {
        /// <summary>
        /// Each tire builds its own animation from the BusTire image, with a two-frame Rotate
        /// sequence that starts when the tire is added.
        /// </summary>
        public BusTire()            
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("BusTire"), 10 * PixGame.PixelScale, 3 * PixGame.PixelScale);
            Animation.AddSequence("Rotate", new int[] {0,1 }, 7, true);
        }

        public override void AddedToGame()
        {
 	         base.AddedToGame();

             Animation.PlaySequence("Rotate");
        }
    }

    public class GirlOnBus : Speaker
    {
        public GirlOnBus()   
        {
            // Sit, StartOpen and EndOpen are the sequences that the intro plays in that order;
            // SpeechYOffset shifts where the text from SayText appears.
            Animation = new PixAnimation(PixGame.Instance.GetImage("GirlOnBus"), 9 * PixGame.PixelScale * 2, 10 * PixGame.PixelScale * 2);
            Animation.AddSequence("Sit", new int[] { 0 });
            Animation.AddSequence("StartOpen", new int[] { 1 });
            Animation.AddSequence("EndOpen", new int[] { 2, 3 }, 0.6f);

            SpeechYOffset = PixGame.PixelScale * 7;
        }
    }

    public class KidOnBus : AnimatedPixEntity
    {
        public KidOnBus()            
        {
            // Six sequences, one for each kid placed in AddedToGame, mix frame pairs and the third
            // value so the kids do not animate alike.
            Animation = new PixAnimation(PixGame.Instance.GetImage("KidsOnBus"), 9 * PixGame.PixelScale * 2, 10 * PixGame.PixelScale * 2);
            Animation.AddSequence("Kid0", new int[] { 4, 5 }, 1.3f, true);
            Animation.AddSequence("Kid1", new int[] { 0, 1 }, 0.6f, true);
            Animation.AddSequence("Kid2", new int[] { 2, 3 }, 1.2f, true);
            Animation.AddSequence("Kid3", new int[] { 4, 5 }, 0.9f, true);
            Animation.AddSequence("Kid4", new int[] { 0, 1 }, 1.8f, true);
            Animation.AddSequence("Kid5", new int[] { 2, 5 }, 1.5f, true);
        }        
    }  
}
