/*
 * An interactable entity that can show timed speech in a TextBubble above itself. SayText sets the
 * text, restarts a timer and stores an optional callback. Each Update repositions the bubble and
 * advances the timer, ending the speech and running the callback once the time passes the
 * duration. Draw shows the bubble only while speaking.
 */
using System;
using PixelEngine;

namespace AdventureLib
{
    public class Speaker : ItemInteractableEntity
    {
        float textSeconds;
        float textSecondsSoFar;
        Action endAction;

        bool speaking;
        public bool Speaking
        {
            get { return speaking; }
            private set { speaking = value; }
        }

        TextBubble textBubble;

        public TextBubble TextBubble
        {
            get { return textBubble; }
            private set { textBubble = value; }
        }

        float speechXOffset;
        public float SpeechXOffset
        {
            get { return speechXOffset; }
            set { speechXOffset = value; }
        }

        float speechYOffset;
        public float SpeechYOffset
        {
            get { return speechYOffset; }
            set { speechYOffset = value; }
        }

        public Speaker()
        {
            TextBubble = new TextBubble();
            TextBubble.TextColor = PixColor.White;
            Speaking = false;
        }

        public void SayText(string text, float seconds)
        {
            SayText(text, seconds, null);
        }

        /// <summary>
        /// A new SayText replaces any speech in progress, and the replaced callback never runs.
        /// </summary>
        public void SayText(string text, float seconds, Action endAction)
        {
            this.endAction = endAction;
            TextBubble.SetText(text);
            Speaking = true;
            textSeconds = seconds;
            textSecondsSoFar = 0f;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            TextBubble.XCenter = MidX + SpeechXOffset;
            // The bubble is centred over MidX, with its bottom one pixel scale above the entity's
            // top, shifted by the speech offsets.
            TextBubble.YBottom = Y - PixGame.PixelScale + SpeechYOffset;

            if (Speaking)
            {
                textSecondsSoFar += secondsElapsed;
                // The comparison is strict, so a 0-second line ends on the first update with
                // positive elapsed time, and a 4-second line ends on the update where the total
                // first exceeds 4.
                if (textSecondsSoFar > textSeconds)
                {
                    // Speaking is cleared before the callback runs, so a callback that calls
                    // SayText starts new speech that is not switched off afterward.
                    Speaking = false;
                    if (endAction != null)
                        endAction();
                }
            }
        }

        public override void Draw()
        {
            base.Draw();

            if (Speaking)
            {
                TextBubble.Draw();
            }
        }
    }
}
