/*
 * Plays through the pause menu, the trial gate and the action-context display on the shared host.
 * Each test starts in InGame after fixture.Reset and 0.2 s of steps. A purchase is acted out by
 * setting Guide.IsTrialMode and invoking the host's non-public OnActivated. Store and website
 * requests are checked through the text they print to the console. Item and container tests place
 * the player with fixture.Stand and read the two context lines through Context.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using AdventureLib;
using PixelEngine;
using Xunit;

namespace Alone.Tests
{
    // Action context, items, the trial gate and the pause menu, through the real PhoneGameHost.
    [Collection("Game")]
    public class PlayTests
    {
        private GameFixture fixture;
        private AloneGame game;

        public PlayTests(GameFixture fixture)
        {
            this.fixture = fixture;
            game = fixture.Game;
            fixture.Reset();
            game.SetGameState("InGame");
            fixture.Step(0.2f);
        }

        private void Activate()
        {
            // OnActivated is not public, so it is looked up by reflection and called with the host
            // as its sender.
            typeof(PhoneGameHost).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(fixture.Host, new object[] { fixture.Host, EventArgs.Empty });
        }

        [Fact]
        public void PauseMenuItemsOpenTheirDialogsAndSkipTheHiddenOne()
        {
            game.ShowPauseMenu(false);
            GameMenu menu = (GameMenu)game.UserInterface.ActiveInputUIElement;

            // From index 0, MenuNext reaches index 1, and selecting it prints a store request
            // while the game stays in trial.
            fixture.Press("MenuNext");
            Assert.Equal(1, menu.SelectedIndex);
            Assert.Contains("store", GameFixture.Printed(() => fixture.Press("MenuSelect")));
            Assert.True(game.IsTrialMode);

            // Rate Game is hidden in the trial: the selection jumps over it.
            fixture.Press("MenuNext");
            // One press moves from 1 to 3, because index 2 is skipped.
            Assert.Equal(3, menu.SelectedIndex);

            // Index 4 opens a popup whose VistWebsite button prints the site address;
            // ContinueOrBack closes it and leaves the pause menu focused.
            fixture.Press("MenuNext");
            fixture.Press("MenuSelect");
            Assert.Equal(1, game.NumPopups);
            Assert.Contains("http://wp7.brightkettle.example", GameFixture.Printed(() => fixture.Press("VistWebsite")));
            fixture.Press("ContinueOrBack");
            Assert.Equal(0, game.NumPopups);
            Assert.Same(menu, game.UserInterface.ActiveInputUIElement);

            // The next item opens another popup, and the game stays paused after that popup
            // closes; one more MenuNext wraps back to index 0, and selecting it resumes play.
            fixture.Press("MenuNext");
            fixture.Press("MenuSelect");
            Assert.Equal(1, game.NumPopups);
            fixture.Press("ContinueOrBack");
            Assert.True(game.Paused);

            fixture.Press("MenuNext");
            Assert.Equal(0, menu.SelectedIndex);
            fixture.Press("MenuSelect");
            Assert.False(game.Paused);
        }

        [Fact]
        public void TrialStairsShowTheUpsellUntilTheStoreSaysPaid()
        {
            BackRoomFront backRoom = (BackRoomFront)game.GetRoom("BackRoomFront");
            // In trial, the stairs down open a popup and pause the game; PurchaseGame prints a
            // store request but keeps both the popup and trial mode.
            backRoom.StairsDown.Interact(game.Player);
            Assert.Equal(1, game.NumPopups);
            Assert.True(game.Paused);
            Assert.Contains("store", GameFixture.Printed(() => fixture.Press("PurchaseGame")));
            Assert.Equal(1, game.NumPopups);
            Assert.True(game.IsTrialMode);

            game.LostControl();
            Guide.IsTrialMode = false;
            // The finally block restores the trial flag and reactivates even if an assert fails,
            // so later tests on the shared host still run in trial.
            try
            {
                Activate();
                Assert.False(game.IsTrialMode);
                // Once paid, the stairs' OpenAction must be cleared and a single popup shown, and
                // closing it resumes play.
                Assert.Null(backRoom.StairsDown.OpenAction);
                Assert.Equal(1, game.NumPopups);
                fixture.Press("ContinueOrBack");
                Assert.False(game.Paused);
            }
            finally
            {
                Guide.IsTrialMode = true;
                Activate();
            }
            Assert.True(game.IsTrialMode);
        }
    

        // What the action context display shows: "[Interact] text" and "[Item] text", or nothing.
        private string[] Context()
        {
            // Each of the display's two children is a line whose second child holds the text; a
            // line reads as null when it or the whole display is hidden.
            string[] texts = new string[2];
            for (int i = 0; i < 2; i++)
            {
                HorizontalStack line = (HorizontalStack)game.ActionContextDisplay.Children[i];
                texts[i] = game.ActionContextDisplay.Visible && line.Visible ? ((TextBlock)line.Children[1]).Text : null;
            }
            return texts;
        }

        [Fact]
        public void ContainersAndItemsTellWhatTheButtonsDoTakePutDropAndRefuse()
        {
            AlonePlayer player = game.Player;
            // Positions are in game pixels from the room's left: at 5 nothing is in reach, and at
            // 23 the stairs are.
            fixture.Stand("Kitchen", 5);
            Assert.Equal(new string[] { null, null }, Context());
            fixture.Stand("Kitchen", 23);
            Assert.Equal(new[] { "Go Upstairs", null }, Context());

            fixture.Stand("Kitchen", 110);
            Assert.Equal(new[] { "Open Fridge", null }, Context());
            // Opening the fridge offers its steak on the Item button; taking the steak, putting it
            // back and taking it again must give the same object with the same Depth.
            fixture.Press("Interact");
            Assert.Equal(new[] { "Close Fridge", "Take Steak" }, Context());
            fixture.Press("Item");
            InventoryItem steak = player.Item;
            float steakDepth = steak.Depth;
            Assert.Equal("Steak", steak.Name);
            Assert.Equal(new[] { "Close Fridge", "Put Steak in Fridge" }, Context());
            fixture.Press("Item");
            Assert.Null(player.Item);
            fixture.Press("Interact");
            fixture.Press("Interact");
            fixture.Press("Item");
            Assert.Same(steak, player.Item);
            Assert.Equal(steakDepth, steak.Depth);

            fixture.Stand("DiningRoom", 91);
            // Pressing Item at that dining-room spot while carrying the steak must keep it and
            // make her say her hands are full.
            fixture.Press("Item");
            Assert.Same(steak, player.Item);
            Assert.Equal("My hands are full!", GameFixture.Said(player));

            fixture.Stand("Kitchen", 5);
            Assert.Equal(new[] { null, "Drop Steak" }, Context());
            // Dropping sends the steak upward with a negative DY; after 3 s it must rest within 2
            // units of FloorLevel with a horizontal speed under 1.
            fixture.Press("Item");
            Assert.Null(player.Item);
            Assert.True(steak.DY < 0);
            fixture.Step(3);
            Assert.InRange(steak.Y + steak.Height, steak.FloorLevel - 2, steak.FloorLevel);
            Assert.True(System.Math.Abs(steak.DX) < 1);

            fixture.Stand("Backyard", 53);
            // The backyard ladder can be picked up, but at kitchen spot 48 Item keeps it, and she
            // says it won't fit.
            fixture.Press("Item");
            Assert.Equal("Ladder", player.Item.Name);
            fixture.Stand("Kitchen", 48);
            fixture.Press("Item");
            Assert.Equal("Ladder", player.Item.Name);
            Assert.Equal("That won't fit!", GameFixture.Said(player));
        }
    }
}
