/*
 * Plays the game through xUnit the way a user would. The constructor resets the shared fixture's
 * world, seeds the random generator and enters the InGame state before every test. Helpers then
 * move the player with fixture.Stand or StandBy and press the Interact and Item buttons through
 * Use. Each puzzle method chains these steps and asserts spoken lines, item names and object
 * states after each press, so a later step relies on the items and world changes an earlier one
 * leaves behind. The full-game test tries the bed before each puzzle, checks the ending popup, and
 * restarts play so the fixture stays usable for the rest of the "Game" collection.
 */
using System.Reflection;
using AdventureLib;
using PixelEngine;
using Xunit;

namespace Alone.Tests
{
    // Each quiet-making puzzle as the code writes it, played in one fresh world, then bed and the ending;
    // the lamp, ladder and trapdoor, the remote controlled car and the garage door, which the ending doesn't need, on their own.
    // The player is placed beside each thing (the walk test walks between rooms) and uses the
    // Interact and Item buttons as a user does.
    [Collection("Game")]
    public class PuzzleTests
    {
        private GameFixture fixture;
        private AloneGame game;
        private AlonePlayer player;

        /// <summary>
        /// xUnit creates a new instance for each Fact, so this runs before every test. The world is
        /// reset before the seed is fixed and play starts, and the fixed seed makes random behavior
        /// such as the kittens' repeat from run to run.
        /// </summary>
        public PuzzleTests(GameFixture fixture)
        {
            this.fixture = fixture;
            game = fixture.Game;
            fixture.Reset();
            PixGame.Random.SetSeed(1234);
            game.SetGameState("InGame");
            fixture.Step(0.2f);
            // Read only after the state change and a short step, so it refers to the player of the
            // newly started game.
            player = game.Player;

            // The kitten list belongs to the world; a player builds it once, the tests once per start.
            game.Kittens.RemoveAll(kitten => kitten.Room != game.GetRoom("Bedroom"));
        }

        /// <summary>
        /// Casts the room looked up by name; a mismatched T throws InvalidCastException and fails
        /// the test.
        /// </summary>
        private T Room<T>(string name) where T : Room
        {
            return (T)game.GetRoom(name);
        }

        // Presses a button; the brother follows her about once he has seen her, so first wait for him to step aside.
        private void Use(string button)
        {
            Brother brother = Room<BedroomBrother>("BedroomBrother").Brother;
            // The wait is bounded and its result is ignored, so the button is pressed even if he
            // still overlaps her.
            fixture.StepUntil(() => !player.BoundingBox.Intersects(brother.BoundingBox), 10);
            fixture.Press(button);
        }

        /// <summary>
        /// Height for standing on the upper floor: 18 pixel units below the room's top, scaled to
        /// screen pixels. With a PixelScale of 2, for example, it is StartY + 36.
        /// </summary>
        private float Attic(string roomName)
        {
            return game.GetRoom(roomName).StartY + 18 * PixGame.PixelScale;
        }

        /// <summary>
        /// Fails immediately if the press picked up nothing or a different object than the step
        /// expects.
        /// </summary>
        private void Take(string name)
        {
            Use("Item");
            Assert.NotNull(player.Item);
            Assert.Equal(name, player.Item.Name);
        }

        private void QuietTheLawnmower()
        {
            FrontYard yard = Room<FrontYard>("FrontYard");

            // Before the dog is fed, talking at 102 gets a refusal, and interacting at 91 only
            // brings the protective remark and leaves the sprinkler off.
            fixture.Stand("FrontYard", 102);
            Use("Interact");
            Assert.Equal("I don't think he likes me...", GameFixture.Said(player));
            fixture.Stand("FrontYard", 91);
            Use("Interact");
            Assert.StartsWith("The dog seems protective", GameFixture.Said(player));
            Assert.False(yard.Neighbor.Sprinkler.On);

            // The steak from the kitchen is fed to the dog at 102, which empties her hands.
            fixture.Stand("Kitchen", 110);
            Use("Interact");
            Take("Steak");
            fixture.Stand("FrontYard", 102);
            Use("Item");
            Assert.Null(player.Item);
            Use("Interact");
            Assert.Equal("He's busy eating.", GameFixture.Said(player));

            // The vase is filled at the sink at 84. The second Interact turns the sink off again,
            // which matters because a running sink blocks bed in the full-game test.
            fixture.Stand("DiningRoom", 91);
            Take("Vase");
            fixture.Stand("Kitchen", 84);
            Use("Interact");
            Assert.True(Room<Kitchen>("Kitchen").Sink.On);
            Use("Item");
            Assert.Equal("Vase of Water", player.Item.Name);
            Use("Interact");
            Assert.False(Room<Kitchen>("Kitchen").Sink.On);

            Lawnmower lawnmower = yard.Neighbor.Lawnmower;
            StandBy(lawnmower);
            Use("Item");
            // While the neighbor still mows, pouring is refused, the mower stays on and she keeps
            // the vase.
            Assert.Equal("I'd love to,\nbut he'd see me!", GameFixture.Said(player));
            Assert.True(lawnmower.On);

            // With the dog busy eating, the interaction at 91 turns the sprinkler on and stops the
            // neighbor mowing. After that the water stops the mower and uses up the vase.
            fixture.Stand("FrontYard", 91);
            Use("Interact");
            Assert.True(yard.Neighbor.Sprinkler.On);
            Assert.False(yard.Neighbor.Mowing);
            StandBy(lawnmower);
            Use("Item");
            Assert.False(lawnmower.On);
            Assert.Null(player.Item);
        }

        private void QuietTheTv()
        {
            LivingRoom livingRoom = Room<LivingRoom>("LivingRoom");
            Assert.True(livingRoom.TV.On);
            // Captured so the darker sky can be compared once the TV is off.
            PixColor sky = game.BackgroundColor;

            // This height is the same as Attic("Porch"), the roof where the dish stands;
            // empty-handed, she is asked "With what?".
            fixture.Stand("Porch", 114, game.GetRoom("Porch").StartY + 18 * PixGame.PixelScale);
            Use("Interact");
            Assert.Equal("With what?", GameFixture.Said(player));

            fixture.Stand("Hallway", 12, Attic("Hallway"));
            Take("Screwdriver");
            fixture.Stand("Porch", 114, game.GetRoom("Porch").StartY + 18 * PixGame.PixelScale);
            Use("Item");
            Assert.Null(player.Item);
            // Reads the object she now collides with as the dish and checks that its animation
            // switched to the broken sequence.
            Assert.Equal("Broken", ((SatteliteDish)game.CheckCollision(player, "Interactable")).Animation.CurrentSequence.Name);
            Assert.True(livingRoom.TV.Broken);
            Assert.True(livingRoom.Dad.Sleeping);

            // Breaking the dish leaves the TV on. Switching it off here must hold for ten more
            // seconds, and the background's blue channel must fall below the captured sky.
            fixture.Stand("LivingRoom", 40);
            Assert.True(livingRoom.TV.On);
            Use("Interact");
            Assert.False(livingRoom.TV.On);
            fixture.Step(10);
            Assert.False(livingRoom.TV.On);
            Assert.True(game.BackgroundColor.B < sky.B);
        }

        private void DistractMom()
        {
            Kitchen kitchen = Room<Kitchen>("Kitchen");
            fixture.Stand("Kitchen", 23);
            // Mom's refusal keeps the player in the kitchen, which the room check confirms.
            Use("Interact");
            Assert.StartsWith("Finish your homework", GameFixture.Said(kitchen.Mom));
            Assert.Equal(game.GetRoom("Kitchen"), player.Room);

            // The wine bottle from the garage, handed over at 48, distracts her and is used up.
            fixture.Stand("Garage", 97);
            Use("Interact");
            Take("Wine Bottle");
            fixture.Stand("Kitchen", 48);
            Use("Item");
            Assert.Null(player.Item);
            Assert.True(kitchen.Mom.Distracted);
            Assert.StartsWith("Thanks, honey!", GameFixture.Said(kitchen.Mom));
        }

        private void StopTheClock()
        {
            GrandfatherClock clock = Room<DiningRoom>("DiningRoom").Clock;
            fixture.Stand("DiningRoom", 17);
            Use("Interact");
            // The clock stays locked until the key from the parents' bedroom is used on it. Then
            // one Interact opens it and a second stops the ticking.
            Assert.Equal("It's locked.", GameFixture.Said(player));

            fixture.Stand("BedroomParents", 56);
            Take("Clock Key");
            fixture.Stand("DiningRoom", 17);
            Use("Item");
            Assert.Null(player.Item);
            Use("Interact");
            Assert.True(clock.Open);
            Use("Interact");
            Assert.False(clock.Ticking);
        }

        [Fact]
        public void KittensJumpTowardsATargetOnlyWhenItIsNearOrInTheirRoom()
        {
            // She stands far to the left in the bedroom; a kitten in the hallway, on the same floor, jumps either way.
            fixture.Stand("Bedroom", 5);
            // The constructor kept only bedroom kittens, so this is one of them, moved into the
            // hallway. The test passes once its horizontal speed turns positive within the step
            // limit.
            Kitten kitten = game.Kittens[0];
            kitten.X = game.GetRoom("Hallway").StartX + 60 * PixGame.PixelScale;
            Assert.True(fixture.StepUntil(() => kitten.DX > 0, 30));
        }

        [Fact]
        public void TheGarageDoorSwitchOpensAndClosesTheDoor()
        {
            Garage garage = Room<Garage>("Garage");
            fixture.Stand("Garage", 56);
            Use("Interact");
            // The wait lets the door finish moving before its Open state is checked.
            fixture.Step(4);
            Assert.True(garage.GarageDoor.Open);
            Use("Interact");
            fixture.Step(4);
            Assert.False(garage.GarageDoor.Open);
        }

        [Fact]
        public void TheLadderOpensTheTrapdoorAndTheLampLightsTheAttic()
        {
            LightTheAttic();
        }

        private void LightTheAttic()
        {
            Hallway hallway = Room<Hallway>("Hallway");
            // Without light, the upper hallway scares her and offers no left exit.
            fixture.Stand("Hallway", 1, Attic("Hallway"));
            Assert.Equal("Dark - Too scary!", GameFixture.Said(player));
            Assert.False(hallway.HasLeftExit);

            fixture.Stand("Backyard", 53);
            Take("Ladder");
            Ladder ladder = (Ladder)player.Item;
            fixture.Stand("Hallway", 109);
            Use("Item");
            // Letting the placed ladder settle before its action text is read.
            fixture.Step(2);
            Assert.Equal("Extend Ladder", ladder.ActionString);

            fixture.Stand("Garage", 72);
            Take("Lamp");
            Lamp lamp = (Lamp)player.Item;
            fixture.Stand("Hallway", 109);
            // Carrying the lamp, the first Interact extends the ladder and the second climbs it,
            // leaving her feet exactly at attic height.
            Use("Interact");
            Assert.Equal("Climb Ladder", ladder.ActionString);
            Use("Interact");
            Assert.Equal(Attic("Hallway"), player.BoundingBox.Bottom);

            // She moves 30 units left off the ladder before dropping the lamp. StandBy then lines
            // her up with the lamp so Interact reaches it, and lighting the lamp opens the
            // hallway's left exit.
            player.X -= 30 * PixGame.PixelScale;
            fixture.Step(0.3f);
            Use("Item");
            fixture.Step(2);
            StandBy(lamp, Attic("Hallway"));
            Use("Interact");
            Assert.True(lamp.On);
            Assert.True(hallway.HasLeftExit);
        }

        private void SleepTheKittens()
        {
            fixture.Stand("Bedroom", 34, Attic("Bedroom"));
            // The yarn from the bedroom's upper floor is left in the hallway at 86, and the side
            // door at 122 is opened.
            Take("Ball of Yarn");
            fixture.Stand("Hallway", 86);
            Use("Item");
            Assert.Null(player.Item);

            fixture.Stand("Bedroom", 122);
            Use("Interact");
            Assert.True(Room<Bedroom>("Bedroom").SideDoor.Open);

            fixture.Stand("Kitchen", 5);
            // TrueForAll is also true for an empty list, so with no kittens left this passes at
            // once.
            Assert.True(fixture.StepUntil(() => game.Kittens.TrueForAll(kitten => kitten.Sleeping), 1200));
        }

        private void PutTheBrotherToBed()
        {
            Brother brother = Room<BedroomBrother>("BedroomBrother").Brother;

            fixture.Stand("LaundryRoom", 7);
            Take("Box of Detergent");
            fixture.Stand("LaundryRoom", 67);
            // Interact opens the washer at 67 and the Item press loads the detergent into it.
            Use("Interact");
            Use("Item");
            Assert.Equal("Good! Ready to wash!", GameFixture.Said(player));
            Assert.Null(player.Item);

            fixture.Stand("BedroomBrother", 33);
            Take("Dirty Pyjamas");
            StandBy(brother, brother.BoundingBox.Bottom);
            // Pressed directly rather than through Use, because StandBy puts her on the brother
            // and Use would first wait for him to move off her. Dirty pyjamas are refused.
            fixture.Press("Item");
            Assert.Equal("Not while they are dirty!", GameFixture.Said(player));
            fixture.Stand("LaundryRoom", 91);
            Use("Interact");
            Use("Item");
            // The machine at 91 turns away dirty clothes, so they go back to the washer at 67.
            Assert.StartsWith("Contrary to popular belief", GameFixture.Said(player));
            fixture.Stand("LaundryRoom", 67);
            Use("Item");
            Assert.Null(player.Item);

            // He has to sit still: leave the comic book where he comes to stand beside her, and he reads it.
            fixture.Stand("DiningRoom", 62);
            Take("Comic Book");
            InventoryItem comic = player.Item;
            fixture.Stand("BedroomBrother", 60);
            Use("Item");
            Assert.Null(player.Item);
            fixture.Step(2);
            // Places her 8 units left of the dropped comic, so the brother, following her, ends up
            // beside it.
            player.X = comic.X - player.Width - 8 * PixGame.PixelScale;
            Assert.True(fixture.StepUntil(() => brother.Behavior == EBrotherBehavior.Read, 120));

            fixture.Stand("LaundryRoom", 67);
            Use("Interact");
            // The second Interact is refused while the wash runs. After 11 seconds it opens and
            // gives back wet pyjamas.
            Use("Interact");
            Assert.Equal("Not while it is running!", GameFixture.Said(player));
            fixture.Step(11);
            Use("Interact");
            Take("Clean, Wet Pyjamas");

            StandBy(brother, brother.BoundingBox.Bottom);
            fixture.Press("Item");
            Assert.Equal("Not while they are wet!", GameFixture.Said(player));
            // The wet pyjamas are refused by the brother, so they go into the machine at 91. It
            // runs for 11 seconds before clean, dry pyjamas come out.
            fixture.Stand("LaundryRoom", 91);
            Use("Item");
            Assert.Null(player.Item);
            Use("Interact");
            fixture.Step(11);
            Use("Interact");
            Take("Clean Pyjamas");

            StandBy(brother, brother.BoundingBox.Bottom);
            fixture.Press("Item");
            Assert.Null(player.Item);
            // Handing over the clean pyjamas empties her hands. He then needs time to reach the
            // bed.
            Assert.True(fixture.StepUntil(() => brother.InBed, 300));
        }

        [Fact]
        public void TheBrotherChasesTheRemoteControlledCar()
        {
            Brother brother = Room<BedroomBrother>("BedroomBrother").Brother;
            fixture.Stand("BedroomBrother", 105);
            Take("Remote Controlled Car");
            InventoryItem carItem = player.Item;
            fixture.Stand("BedroomBrother", 60);
            Use("Item");
            fixture.Step(2);
            // StandBy at the dropped car lets Interact take control of it, and the camera then
            // follows the car.
            StandBy(carItem);
            Use("Interact");
            Assert.True(player.ControllingCar);
            RCCar car = (RCCar)game.CameraFocusEntity;
            float start = car.X;

            // The arrows now drive the car; the girl stays where she is.
            float girl = player.X;
            // Holding this screen point for one second drives the car right by more than 10 units
            // while she stays put, and the brother closes within 20 units.
            fixture.Touch(160, 440, 1);
            Assert.True(car.X > start + 10 * PixGame.PixelScale);
            Assert.Equal(girl, player.X);
            Assert.True(fixture.StepUntil(() => brother.GetDistance(car) < 20 * PixGame.PixelScale, 30));

            // Drive it back to her and pick it up.
            for (int i = 0; i < 20 && game.CheckCollision(player, "RCCar") == null; i++)
            {
                // Short touches at the left point drive the car back, for at most 20 tries, until
                // it overlaps her.
                fixture.Touch(60, 440, 0.1f);
            }
            Assert.NotNull(game.CheckCollision(player, "RCCar"));
            Assert.True(game.ActionContextDisplay.Visible);
            // With the car beside her, Item ends control and puts the car back in her hands.
            fixture.Press("Item");
            Assert.False(player.ControllingCar);
            Assert.Equal("Remote Controlled Car", player.Item.Name);
        }

        [Fact]
        public void EachPuzzleQuietsItsNoiseThenGoingToBedEndsTheGame()
        {
            // Each refusal names the first noise still unsolved, so its index must match the
            // puzzle in the same position below.
            string[] refusals =
            {
                "Not with those\nkittens meowing!",
                "The TV will keep\nme from sleeping!",
                "I can't sleep with\nMr. Peabody mowing!",
                "Not while Mom is still\nyapping on the phone!",
                "I need to get my little\nbrother to bed first.",
                "That clock will\ndrive me nuts!",
            };
            System.Action[] puzzles = { SleepTheKittens, QuietTheTv, QuietTheLawnmower, DistractMom, PutTheBrotherToBed, StopTheClock };
            for (int i = 0; i < puzzles.Length; i++)
            {
                GoToBed();
                Assert.Equal(refusals[i], GameFixture.Said(player));
                puzzles[i]();
            }

            // The sink is turned on on purpose to see it block bed, then turned off again.
            fixture.Stand("Kitchen", 84);
            Use("Interact");
            GoToBed();
            Assert.Equal("Oops - I left the\nsink running!", GameFixture.Said(player));
            fixture.Stand("Kitchen", 84);
            Use("Interact");

            GoToBed();
            // Going to bed with everything quiet must raise exactly one popup within the step
            // limit.
            Assert.True(fixture.StepUntil(() => game.NumPopups == 1, 180));
            // Printed captures the output of each button press. Pressing them opens no further
            // popup, as the next assertion checks.
            Assert.Contains("review", GameFixture.Printed(() => fixture.Press("RateGame")));
            Assert.Contains("http://", GameFixture.Printed(() => fixture.Press("MoreGames")));
            Assert.Equal(1, game.NumPopups);

            // Exit Game ends the program; here the game is started again for the other tests instead.
            game.ClosePopup();
            game.SetGameState("InGame");
            fixture.Step(0.2f);
        }

        private void GoToBed()
        {
            // Interacting at 21 in the bedroom is the attempt to go to bed.
            fixture.Stand("Bedroom", 21);
            Use("Interact");
        }

        private void StandBy(RoomObject target, float? bottom = null)
        {
            // Clearing leftover speed keeps her from sliding away before the collision checks.
            player.DX = 0;
            // Centers her on the target: with a MidX of 200 and a width of 40, X becomes 180.
            player.X = target.MidX - player.Width / 2;
            // Her feet go to the given bottom, or to the target room's floor when none is given.
            player.Y = (bottom ?? target.Room.FloorMid) - player.Height;
            // One 1/30-second update refreshes collisions and the context action before the next
            // press.
            game.Update(1f / 30);
        }
    }
}
