/*
 * Runs the game's ending. Once added, it starts fading the overlay to opaque and removes the
 * player. A two-step scripted sequence then waits for the fade to complete, clears the scene down
 * to this object, and shows scrolling credits on black. Update passes elapsed time to the
 * sequence, which is what moves it from step to step.
 */
using Microsoft.Phone.Tasks;
using PixelEngine;

namespace Alone
{
    public class EndingSequence : PixObject
    {
        private ScriptedSequence endSequence = new ScriptedSequence();
        private ScrollingCredits credits;

        public EndingSequence()
        {


            endSequence.Steps = new SequenceStep[] {     
                new SequenceStep
                {
                    // The comparison is exact, so this step ends only once CurrentOverlayAlpha
                    // itself reaches 1, the target that AddedToGame sets.
                    FinishCheck = e => AloneGame.Instance.CurrentOverlayAlpha == 1
                },                               
                new SequenceStep
                {
                    StartAction = () =>
                    {
                        PixGame.Instance.CameraX = PixGame.Instance.CameraY = 0;
                        // This object is kept so that Update goes on driving the sequence after
                        // everything else is removed.
                        PixGame.Instance.RemoveAllObjectsExcept(this);
                        // The lambda reads the credits field when the step starts, not when the
                        // array is built, so credits is already assigned by the later constructor
                        // code.
                        PixGame.Instance.AddObject(credits);
                        
                        // Both alphas go to 0 together, so the overlay disappears at once and the
                        // black background shows behind the credits.
                        AloneGame.Instance.CurrentOverlayAlpha = AloneGame.Instance.DesiredOverlayAlpha = 0;
                        PixGame.Instance.BackgroundColor = PixColor.Black;
                        
                    },
                },                               
            };            

            // Each string is one line, and the empty entries separate the headings from the names
            // listed under them.
            credits = new ScrollingCredits()
            {
                Credits = new string[] 
                { 
                    "Quiet, Please!", 
                    "", 
                    "",
                    "A Brarafen Software Game",
                    "http://brarafensoftware.example",
                    "Twitter: @BrarafenSoft",
                    "",
                    "",
                    "Programming, Art, Sound:",
                    "",
                    " Sam Whitfield",
                    "",
                    "",
                    "Game Design:",
                    "",
                    " Sam Whitfield",
                    " Lena Marsh",
                    "",
                    "",
                    "Playtesting:",
                    "",
                    " Lena Marsh",
                   " Tom Brenner",
                    " Paul Verano",
                    " Copperleaf Games",
                    " Tinlamp Games",
                    " Redpine Studio",
                    " Jonas Ekvall",
                    " Brightwell Software",
                    " Pixelmill",
                    "",
                    "",
                    "Font:",
                    "",
                    " Ray Dolan",
                    "",
                    "",
                    "Thanks to the following",
                    "freesound.org users:",
                    "",
                    " birchwind",
                    " lowtide42",
                    " fieldrec",
                    " tapeloop",
                    " quietroom",
                    " echo_lane",
                    " drumkit9",
                    " oldradio",
                    " marshfrog",
                    " clatterbox",
                    " hummingwire",
                    " streetnoise",
                    " bellcurve",
                    " gravelpath",
                    " night_owl_rec",
                    " zx2001",
                    " SteelKettle",
                    " paperfan",
                    " orbit512",
                    " Rainb0w",
                    " mossy",
                    " LowHum",
                    " CrowFootage",
                },
            };
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // These set up the fade that the first sequence step waits on; the sequence cannot go
            // on until the overlay alpha reaches 1.
            AloneGame.Instance.FadeSpeed = 0.004f;
            AloneGame.Instance.DesiredOverlayAlpha = 1;            
            // The player is removed as soon as the ending is added, before the fade completes.
            PixGame.Instance.RemoveObject(AloneGame.Instance.Player);      
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            endSequence.Update(secondsElapsed);
        }
    }
}
