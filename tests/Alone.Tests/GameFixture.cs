using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using AdventureLib;
using Alone;
using PixelEngine;
using Xunit;

namespace Alone.Tests
{
    // One real PhoneGameHost for the whole run (MonoGame allows one Game at a time); needs a display (xvfb-run).
    public class GameFixture : IDisposable
    {
        public PhoneGameHost Host { get; private set; }

        public GameFixture()
        {
            Host = new PhoneGameHost();
            // One frame runs first, so the game exists before Game is used below.
            Host.RunOneFrame();

            // A player starts the game once; the tests start it many times, and each start leaves the looping
            // sounds of the world it replaced playing. Give those sounds room for all the starts of a run.
            foreach (string sound in new[] { "Lawnmower", "MomPhone", "TVNews", "TVSitcom", "TVAd", "Static", "Sprinkler", "Snoring", "Faucet" })
            {
                Game.AddSound(sound, "Sounds/" + sound, 50);
            }
        }

        public AloneGame Game
        {
            get { return AloneGame.Instance; }
        }

        // Closes what an earlier test left open: popups and the pause menu.
        public void Reset()
        {
            while (Game.NumPopups > 0)
            {
                Game.ClosePopup();
            }
            if (Game.UserInterface.ActiveInputUIElement is GameMenu)
            {
                Game.HidePauseMenu();
            }
            // Resumed even when no menu was showing, so that a pause left by an earlier test does
            // not carry over.
            Game.ResumeGame();
        }

        // Steps the game as the host does, with a fixed frame time (so runs repeat exactly), and draws the last frame.
        public void Step(float seconds, float frameSeconds = 1f / 30)
        {
            // About seconds / frameSeconds updates, e.g. 0.5 s at 1/30 is about 15.
            for (float t = 0; t < seconds; t += frameSeconds)
            {
                Game.Update(frameSeconds);
            }
            Game.Draw();

            // What the host's frame does besides: finished sounds give back their voices.
            FrameworkDispatcher.Update();
        }

        /// <summary>
        /// Checks done before each 0.1 s step and once more at the end, so a condition met on the
        /// last step still counts; it gives up after maxSeconds.
        /// </summary>
        public bool StepUntil(Func<bool> done, float maxSeconds)
        {
            for (float t = 0; t < maxSeconds && !done(); t += 0.1f)
            {
                Step(0.1f);
            }
            return done();
        }

        // A press from a touch button: held this frame, "pressed" on the next update.
        public void Press(string name)
        {
            PixGameBase.InputManager.AddPressed(name);
            Game.Update(1f / 30);
            Game.Update(1f / 30);
        }

        // Stands the player with her middle at x game pixels from the room's left, her feet on its floor or at bottom.
        public void Stand(string roomName, float x, float? bottom = null)
        {
            AlonePlayer player = Game.Player;
            Room room = Game.GetRoom(roomName);
            player.DX = 0;
            // Game pixels become screen units by PixelScale, and half her width centres her.
            // StartX 0, x 50, scale 2, width 20: 100 - 10 = 90.
            player.X = room.StartX + x * PixGame.PixelScale - player.Width / 2;
            // Y is her top, so her height is taken off the floor line.
            player.Y = (bottom ?? room.FloorMid) - player.Height;
            Step(0.3f);
        }

        // A finger held on the screen at (x, y) for the given time, then lifted: what the mouse does in a user's run.
        public void Touch(float x, float y, float seconds)
        {
            // Public and NonPublic are both searched, so the method is found however TouchPanel
            // declares it. Touch id 1 ties the press, the moves and the release to one finger.
            MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static,
                new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });
            Vector2 position = new Vector2(x, y);
            addEvent.Invoke(null, new object[] { 1, TouchLocationState.Pressed, position });
            for (float t = 0; t < seconds; t += 1f / 30)
            {
                Game.Update(1f / 30);
                // A Moved event every frame keeps the finger down.
                addEvent.Invoke(null, new object[] { 1, TouchLocationState.Moved, position });
            }
            addEvent.Invoke(null, new object[] { 1, TouchLocationState.Released, position });
            Step(0.2f);
        }

        // What a speaker is saying now, as its text bubble shows it.
        public static string Said(Speaker speaker)
        {
            // Reads the bubble's private field; null is returned when she is not speaking.
            PixText text = (PixText)typeof(TextBubble).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(speaker.TextBubble);
            return speaker.Speaking ? text.Text : null;
        }

        // What a call prints: the stand-ins for the store and the phone tasks say what they were asked.
        public static string Printed(Action action)
        {
            System.IO.TextWriter console = Console.Out;
            System.IO.StringWriter output = new System.IO.StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally, so an action that throws does not leave the console
                // captured.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public void Dispose()
        {
            Host.Dispose();
        }
    }

    /// <summary>
    /// Every class in the "Game" collection shares this one fixture and so one host.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
