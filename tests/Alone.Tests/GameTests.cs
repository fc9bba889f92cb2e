/*
 * Drives the whole game through the shared PhoneGameHost fixture. Each GameTests instance closes
 * popups and the pause menu and steps a tenth of a second before its test runs. The tests then set
 * states, press input names or touch the screen, and check the state, the room, the camera and UI
 * focus. TombstoneTests can't share that host, so each of its tests reruns itself through dotnet
 * test in a child process with ALONE_STARTUP_MODE set. Only in that child does the test build a
 * host of its own; the parent passes or fails on the child's exit code and output.
 */
using System.Diagnostics;
using System.Reflection;
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using PixelEngine;
using Xunit;

namespace Alone.Tests
{
    // The game run through the real PhoneGameHost.
    [Collection("Game")]
    public class GameTests
    {
        private GameFixture fixture;
        private AloneGame game;

        public GameTests(GameFixture fixture)
        {
            this.fixture = fixture;
            game = fixture.Game;
            // Reset comes before stepping, so a popup or pause menu left by an earlier test in the
            // collection does not catch this test's input.
            fixture.Reset();
            fixture.Step(0.1f);
        }

        private void StartPlaying()
        {
            game.SetGameState("InGame");
            // Half a second of steps after the state change lets the new world settle before the
            // first check.
            fixture.Step(0.5f);
        }

        [Fact]
        public void StartLoadsContentAndBuildsTheScreen()
        {
            // Content is read back through the game instance: an image, a font and a game state
            // must be loaded, and input must start at the root element.
            Assert.Equal(6 * 7 * 5, game.GetImage("Girl").Width);
            Assert.NotNull(game.GetFont("LargeFont"));
            Assert.NotNull(game.GetGameState("Logo"));
            Assert.Same(game.UserInterface.RootUIElement, game.UserInterface.ActiveInputUIElement);
        }

        [Fact]
        public void LogoRunsIntoTheIntroOrIsSkippedByATap()
        {
            game.SetGameState("Logo");
            // Logo must hand over to Intro within 12 simulated seconds, with StepUntil checking
            // every 0.1 s.
            Assert.True(fixture.StepUntil(() => game.CurrentGameState == "Intro", 12));

            game.SetGameState("Logo");
            fixture.Step(0.5f);
            // After half a second of the logo, a single Interrupt press must move straight to
            // Intro.
            fixture.Press("Interrupt");
            Assert.Equal("Intro", game.CurrentGameState);
        }

        [Fact]
        public void IntroRunsIntoTheGameOrIsSkippedByATap()
        {
            game.SetGameState("Intro");
            Assert.True(fixture.StepUntil(() => game.CurrentGameState == "InGame", 60));
            Assert.Equal("FrontStreet", RoomName(game.CurrentRoom));

            game.SetGameState("Intro");
            fixture.Step(0.5f);
            fixture.Press("Interrupt");
            Assert.Equal("InGame", game.CurrentGameState);
        }

        /// <summary>
        /// Turns a Room back into a name by comparing it with GetRoom for the three rooms these
        /// tests reach, and gives null for any other room.
        /// </summary>
        private string RoomName(Room room)
        {
            foreach (string name in new[] { "FrontStreet", "FrontYard", "LeftStreet" })
            {
                if (game.GetRoom(name) == room)
                {
                    return name;
                }
            }
            return null;
        }

        [Fact]
        public void TouchButtonsWalkThePlayerAndTheCameraFollowsIntoTheNextRoom()
        {
            StartPlaying();
            float startX = game.Player.X;
            float startCamera = game.CameraX;
            Assert.True(game.Player.Speaking);

            // The right arrow sits second from the left at the bottom of the screen.
            fixture.Touch(160, 440, 8);
            // The touch is held for 8 seconds and followed by 2 more seconds of steps; by then the
            // player must have moved more than 100 units right and the camera must have followed
            // her into FrontYard.
            fixture.Step(2);

            Assert.True(game.Player.X > startX + 100);
            Assert.True(game.CameraX > startCamera);
            Assert.Equal("FrontYard", RoomName(game.CurrentRoom));

            // A door puts her at the foot of the door it leads to, whatever their heights.
            Door low = new Door("Door") { Y = 100 };
            // A StairsUp door with no sound leads to a Door at Y 100, and using it must put her
            // feet at low.Y + low.Height + PixelScale.
            new Door("StairsUp") { OtherDoor = low, DoorSound = null }.Interact(game.Player);
            Assert.Equal(low.Y + low.Height + PixGame.PixelScale, game.Player.Y + game.Player.Height);
        }

        [Fact]
        public void BackShowsThePauseMenuAndBackAgainResumes()
        {
            StartPlaying();
            // A PauseGame press pauses the game and gives input focus to the GameMenu, and
            // MenuBack must give focus back to the root element.
            fixture.Press("PauseGame");
            Assert.True(game.Paused);
            Assert.IsType<GameMenu>(game.UserInterface.ActiveInputUIElement);

            fixture.Press("MenuBack");
            Assert.False(game.Paused);
            Assert.Same(game.UserInterface.RootUIElement, game.UserInterface.ActiveInputUIElement);
        }

        [Fact]
        public void LosingTheWindowPausesTheGame()
        {
            StartPlaying();
            // LostControl must act like the pause press; hiding the menu afterwards leaves no menu
            // open for the next test.
            game.LostControl();
            Assert.True(game.Paused);
            Assert.IsType<GameMenu>(game.UserInterface.ActiveInputUIElement);
            game.HidePauseMenu();
        }

        [Fact]
        public void MoreGamesFromThePauseMenuReturnsToTheSameGame()
        {
            StartPlaying();
            AlonePlayer player = game.Player;
            game.ShowPauseMenu(false);
            ((GameMenu)game.UserInterface.ActiveInputUIElement).SelectIndex(3, false);
            // Selecting index 3 switches the state to OtherGames and makes its display the root
            // element.
            fixture.Press("MenuSelect");
            Assert.Equal("OtherGames", game.CurrentGameState);
            Assert.IsType<OtherGamesDisplay>(game.UserInterface.RootUIElement);

            // After moving right in that display, MenuBack must return to InGame with the same
            // player object, so the world was kept rather than rebuilt, and the pause menu must be
            // focused again.
            fixture.Press("MenuRight");
            fixture.Press("MenuBack");
            Assert.Equal("InGame", game.CurrentGameState);
            Assert.Same(player, game.Player);
            Assert.IsType<GameMenu>(game.UserInterface.ActiveInputUIElement);
            game.HidePauseMenu();
        }

        [Fact]
        public void PopupButtonsRunTheirActionAndCloseOrStay()
        {
            int ran = 0;
            // Stay has CloseOnInput false, and Go keeps the default; each press runs its action
            // once, and only Go closes the popup.
            game.ShowPopup("Test", new DialogInput { Text = "Stay", ButtonName = "RateGame", Action = () => ran++, CloseOnInput = false },
                new DialogInput { Text = "Go", ButtonName = "ContinueOrBack", Action = () => ran++ });

            fixture.Press("RateGame");
            Assert.Equal(1, ran);
            Assert.Equal(1, game.NumPopups);

            fixture.Press("ContinueOrBack");
            Assert.Equal(2, ran);
            Assert.Equal(0, game.NumPopups);
        }
    }

    // The phone starts a tombstoned game again with StartupMode Activate, before the first activation (which
    // MonoGame raises before Initialize and LoadContent). MonoGame can't start its sound again in a process that has
    // closed a Game, so each fresh start runs in a test run of its own, after the "Game" collection, with ALONE_STARTUP_MODE.
    [CollectionDefinition("Tombstone", DisableParallelization = true)]
    public class TombstoneCollection
    {
    }

    [Collection("Tombstone")]
    public class TombstoneTests
    {
        // Runs the test again in a test run of its own with the given startup mode; false in that run.
        private bool RanApart(string test, string startupMode)
        {
            // In the child process the variable is set, so the test body runs there instead of
            // spawning yet another run.
            if (System.Environment.GetEnvironmentVariable("ALONE_STARTUP_MODE") != null)
            {
                return false;
            }
            // The child runs this same assembly filtered to one test name, and its standard output
            // is read to the end before WaitForExit, so a full pipe can't block the child.
            ProcessStartInfo run = new ProcessStartInfo("dotnet", "test \"" + GetType().Assembly.Location + "\" --filter " + test) { RedirectStandardOutput = true };
            run.Environment["ALONE_STARTUP_MODE"] = startupMode;
            using (Process process = Process.Start(run))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // The child's output is the assert message, so a failure in the child shows its
                // log.
                Assert.True(process.ExitCode == 0 && output.Contains("Passed!"), output);
            }
            return true;
        }

        [Fact]
        public void ResumingATombstonedGameRestartsItWithWelcomeBack()
        {
            if (RanApart(nameof(ResumingATombstonedGameRestartsItWithWelcomeBack), "Activate"))
            {
                return;
            }

            using (PhoneGameHost host = new PhoneGameHost())
            {
                // Started with Activate, the first frame must land in InGame, paused, with one
                // popup.
                host.RunOneFrame();
                AloneGame game = AloneGame.Instance;
                Assert.Equal("InGame", game.CurrentGameState);
                Assert.Equal(1, game.NumPopups);
                Assert.True(game.Paused);

                // The press is held on the first frame and registers on the next, so two frames
                // are run before the popup must be closed and the game resumed.
                PixGameBase.InputManager.AddPressed("ContinueOrBack");
                host.RunOneFrame();
                host.RunOneFrame();
                Assert.Equal(0, game.NumPopups);
                Assert.False(game.Paused);
            }
        }

        [Fact]
        public void BuyingFromThePauseMenuBeforeTheFirstStartThanksThePlayer()
        {
            if (RanApart(nameof(BuyingFromThePauseMenuBeforeTheFirstStartThanksThePlayer), "Launch"))
            {
                return;
            }

            using (PhoneGameHost host = new PhoneGameHost())
            {
                host.RunOneFrame();
                AloneGame game = AloneGame.Instance;
                // Started with Launch, the game is still on Logo when the pause press arrives,
                // again over two frames.
                Assert.Equal("Logo", game.CurrentGameState);
                PixGameBase.InputManager.AddPressed("PauseGame");
                host.RunOneFrame();
                host.RunOneFrame();
                Assert.IsType<GameMenu>(game.UserInterface.ActiveInputUIElement);

                // LostControl, then clearing the trial flag and invoking OnActivated, acts out a
                // return from a purchase: the game must leave trial mode and show one popup.
                game.LostControl();
                Guide.IsTrialMode = false;
                typeof(PhoneGameHost).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(host, new object[] { host, System.EventArgs.Empty });
                Assert.False(game.IsTrialMode);
                Assert.Equal(1, game.NumPopups);
            }
        }
    }
}
