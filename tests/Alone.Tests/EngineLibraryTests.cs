/*
 * Drives the engine through one shared game from GameFixture: content, fonts, animations,
 * drawables, collision, particles, UI layout and touch routing, input, sounds, game states,
 * scripted sequences and saves. Each test asserts values it can trace by hand from its own setup,
 * such as sizes, offsets and frame indexes. Tests that change the shared game remove their objects
 * or restore roots, volumes and states before returning, and any drawing goes through Drawn.
 * HelperTests needs no game and checks the pure helpers: random numbers, buckets, math, colors,
 * pools and the frame counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using PixelEngine;
using PixelEngine.UI;
using Xunit;

namespace Alone.Tests
{
    // PixelEngine as a library, used the way its callers use it, on the real host's graphics device.
    [Collection("Game")]
    public class EngineLibraryTests
    {
        private GameFixture fixture;
        private AloneGame game;

        /// <summary>
        /// xUnit builds a new instance for every test, so Reset runs before each test and every
        /// test starts from the fixture's reset game.
        /// </summary>
        public EngineLibraryTests(GameFixture fixture)
        {
            this.fixture = fixture;
            game = fixture.Game;
            fixture.Reset();
        }

        /// <summary>
        /// Wraps draw calls in one BeginDrawImages/EndDrawImages batch; the finally ends the batch
        /// even when the draw throws, so a failed draw does not leave the host inside an open batch
        /// for the next test.
        /// </summary>
        private void Drawn(Action draw)
        {
            fixture.Host.BeginDrawImages(false);
            try
            {
                draw();
            }
            finally
            {
                fixture.Host.EndDrawImages();
            }
        }

        [Fact]
        public void ContentLoadsImagesSoundsXmlTextManifestsAndMusic()
        {
            // The 72-pixel height matches the 42x72 frame size the animation test cuts from the
            // same image.
            Assert.Equal(72, game.AddImage("Girl").Height);
            Assert.Equal(3, game.AddSound("Click", "Sounds/Click", 3).MaxInstances);
            Assert.True(game.StartSound("Click", false).IsPlaying);
            Assert.StartsWith("Quiet, please!", game.ReadText("TestData/Notes.txt"));

            // The manifest is read as XML and then loaded under the name prefix passed as the
            // second argument.
            ImageManifest manifest = (ImageManifest)game.DeserializeXml("TestData/Manifest.xml", typeof(ImageManifest));
            game.LoadImageManifest(manifest, "Manifest");
            PixImage used = game.GetImage("ManifestGirl");
            // Width and ActualWidth are expected to differ (200 against 210), so they are separate
            // values.
            Assert.Equal(new[] { 200, 70, 210 }, new[] { used.Width, used.Height, used.ActualWidth });

            game.AddMusic("Silence", "TestData/Silence");
            Assert.True(game.PlayBackgroundMusic("Silence"));
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            game.StopBackgroundMusic();
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            // With music switched off, PlayBackgroundMusic returns false; the switch is set back
            // on afterwards because the game is shared with later tests.
            game.MusicEnabled = false;
            Assert.False(game.PlayBackgroundMusic("Silence"));
            game.MusicEnabled = true;
        }

        [Fact]
        public void FontsReadEdgeMarkedGlyphSheetsOrFallBackToTheGrid()
        {
            // An edge-marked sheet: magenta rows above and below, a magenta column after each 2-pixel-wide glyph.
            int width = 1 + 95 * 3, height = 5;
            PixColor[] data = new PixColor[width * height];
            PixColor edge = new PixColor(255, 0, 255, 255);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Columns 0, 3, 6 and so on and rows 0 and 4 are edges, so each glyph is the
                    // 2x3 block between them, for example columns 1 and 2 over rows 1 to 3.
                    data[x + y * width] = (y == 0 || y == height - 1 || x % 3 == 0) ? edge : PixColor.White;
                }
            }
            PixFont edged = new PixFont(PixImage.FromColorData(data, width, height));
            float w, h;
            // The widest line "AB" is two 2-pixel glyphs, 4 wide; two lines of 3 rows give a
            // height of 6.
            edged.MeasureString(new StringBuilder("AB\nC"), out w, out h);
            // 'A' is glyph 33, at x = 1 + 33 * 3 = 100, which puts the sheet's first glyph at the
            // space character.
            Assert.Equal(new Rectangle(1 + 33 * 3, 1, 2, 3), edged.GetGlyph('A'));
            Assert.Equal(new[] { 4f, 3 + 3 + 0f }, new[] { w, h });
            // The magenta edge pixel at index 0 is expected transparent in the loaded font image.
            Assert.Equal(PixColor.Transparent.A, edged.FontImage.GetData()[0].A);

            PixFont grid = game.GetFont("LargeFont");
            // With the scale argument 2, three 8-pixel glyphs give 3 * 8 * 2 = 48 wide and 8 * 2 =
            // 16 high.
            grid.MeasureString(new StringBuilder("Ab7"), 2, out w, out h);
            Assert.Equal(new[] { 48f, 16f }, new[] { w, h });
            // '7' is expected in the 8-pixel cell at column 7 of row 1.
            Assert.Equal(new Rectangle(7 * 8, 8, 8, 8), grid.GetGlyph('7'));
            Rectangle other = grid.GetGlyph('!');
            // The glyph of '!' must lie inside the font image.
            Assert.True(other.Right <= grid.FontImage.Width && other.Bottom <= grid.FontImage.Height, other.ToString());
            Drawn(() => grid.DrawString(new StringBuilder("Hi!\n?"), 10, 10, 0, PixColor.White, 1));
        }

        [Fact]
        public void AnimationsLoopStopRevertAndCallTheFrameSwitchAction()
        {
            int switches = 0;
            PixAnimation animation = new PixAnimation(game.GetImage("Girl"), 42, 72);
            // At two frames a second each frame lasts 0.5 seconds: after 0.6 seconds frame 2 shows
            // (x 84), after 1.1 seconds the loop is back on frame 1 (x 42), and each of the two
            // changes calls the action once.
            animation.AddSequence("Loop", new[] { 1, 2 }, 2, true, () => switches++);
            animation.AddSequence("Once", new[] { 3, 4 }, 2);
            animation.PlaySequence("Loop");
            animation.Update(0.6f);
            Assert.Equal(2 * 42, animation.SpriteSubRectangle.X);
            animation.Update(0.5f);
            Assert.Equal(1 * 42, animation.SpriteSubRectangle.X);
            Assert.Equal(2, switches);

            // With the third argument true, Once shows frame 4 after 0.6 seconds and, once its two
            // frames run out at 1.2 seconds, the sequence played before it (Loop) becomes current
            // again.
            animation.PlaySequence("Once", 0, true);
            animation.Update(0.6f);
            Assert.Equal(4 * 42, animation.SpriteSubRectangle.X);
            animation.Update(0.6f);
            Assert.Equal("Loop", animation.CurrentSequence.Name);

            // Without that argument Once stays current on its last frame (x 168) long after its
            // one second has run out.
            animation.PlaySequence("Once");
            for (int i = 0; i < 10; i++)
            {
                animation.Update(0.3f);
            }
            Assert.Equal("Once", animation.CurrentSequence.Name);
            Assert.Equal(4 * 42, animation.SpriteSubRectangle.X);

            // An 84x144 image holds a 2x2 grid of frames, numbered from 0 row by row, so frame 3
            // is the second frame of the second row at (42, 72).
            PixAnimation rows = new PixAnimation(PixImageGen.CreateRectangleImage(2 * 42, 2 * 72, PixColor.White, PixColor.White), 42, 72);
            rows.AddSequence("SecondRow", new[] { 3 });
            rows.PlaySequence("SecondRow");
            Assert.Equal(new Point(42, 72), rows.SpriteSubRectangle.Location);
        }

        [Fact]
        public void DrawablesBackdropsFadesTextAndGeneratedImages()
        {
            // The 3x3 image has a red border and a blue fill: pixel 0 is a border corner and pixel
            // 4 the center.
            PixColor[] rectangle = PixImageGen.CreateRectangleImage(3, 3, PixColor.Red, PixColor.Blue).GetData();
            Assert.Equal(new[] { PixColor.Red.R, PixColor.Blue.B }, new[] { rectangle[0].R, rectangle[4].B });
            PixImage pixelated = PixImageGen.GetPixelatedImage(PixImageGen.CreateGridImage(2, 2, 2, PixColor.White, PixColor.Black), 2);
            // The result has four pixels whose red channel reads white, black, black, white, a 2x2
            // checkerboard.
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, Array.ConvertAll(pixelated.GetData(), c => c.R));

            // A parallax of 0.5 halves the camera offset: camera (100, 40) shows the source from
            // (50, 20), in an 800x480 window.
            PixBackdrop backdrop = new PixBackdrop(game.GetImage("Kitchen")) { Parallax = 0.5f };
            game.AddObject(backdrop);
            game.CameraX = 100;
            game.CameraY = 40;
            backdrop.Update(0.1f);
            Assert.Equal(new Rectangle(50, 20, 800, 480), backdrop.SrcRectangle);
            // Removed so later tests do not draw or update this backdrop in the shared game.
            game.RemoveObject(backdrop);

            PixDrawable part = new PixDrawable { Image = PixImageGen.CreateRectangleImage(4, 4, PixColor.Red, PixColor.Blue), SrcRectangle = new Rectangle(0, 0, 2, 2) };
            part.Scale = 3;
            // The 2-pixel-wide source rectangle at scale 3 gives 6.
            Assert.Equal(6, part.Width);
            part.Image = game.SingleWhitePixelImage;
            part.Scale = 2;
            // The expected 2 is the 1-pixel image at scale 2, not the earlier 2-pixel source
            // rectangle.
            Assert.Equal(2, part.Width);

            // At 1600x1200 the 800x480 screen scales by the smaller ratio, 2 (1200 / 480 would be
            // 2.5), to 1600x960 and is centered with 120 pixels above, so the corner (800, 480)
            // maps to (1600, 1080).
            fixture.Host.ResizeScreen(1600, 1200);
            Matrix letterbox = (Matrix)typeof(XNAGame).GetField("spriteTransform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fixture.Host);
            // The size is restored before the assertion so a failing assertion still leaves later
            // tests an 800x480 screen.
            fixture.Host.ResizeScreen(800, 480);
            Assert.Equal(new Vector2(1600, 1080), Vector2.Transform(new Vector2(800, 480), letterbox));

            // A one-second fade out at half time gives 255 * 0.5 = 127.5, kept as 127.
            ScreenFade fade = new ScreenFade(PixColor.Black, 0);
            fade.FadeOut(1);
            fade.Update(0.5f);
            Drawn(fade.Draw);
            Assert.Equal(127, fade.Color.A);
            // The fade in starts from opaque: a quarter of a second out of one takes 63 (63.75
            // truncated) off 255.
            fade.FadeIn(1);
            fade.Update(0.25f);
            Drawn(fade.Draw);
            Assert.Equal(255 - 63, fade.Color.A);

            PixText text = new PixText("AB");
            // Two 8-pixel glyphs give 16; after scale 2 and appending 7, three glyphs give 3 * 8 *
            // 2 = 48.
            Assert.Equal(16, text.Width);
            text.Scale = 2;
            text.Append(7);
            Assert.Equal(new[] { "AB7", "48" }, new[] { text.Text, text.Width.ToString() });
            // -3.25 with one decimal place is expected to append "-3.2", not "-3.3".
            text.Append(-3.25f, 1);
            Assert.Equal("AB7-3.2", text.Text);
            Drawn(text.Draw);
        }

        /// <summary>
        /// A drawable that joins the group named in its constructor when added, so the tests can
        /// keep targets and probes in separate collision groups.
        /// </summary>
        private class Box : PixDrawable
        {
            private string group;

            public Box(string group, PixImage image, float x, float y, float priority)
            {
                this.group = group;
                Image = image;
                X = x;
                Y = y;
                CollisionPriority = priority;
            }

            public override void AddedToGame()
            {
                AddedToGame(group);
            }
        }

        [Fact]
        public void CollisionFollowsPriorityBoxesAndPixelMasks()
        {
            // solid is a 4x4 opaque square; ring is 6x6 with an opaque one-pixel border and a
            // transparent inside.
            PixImage solid = PixImageGen.CreateRectangleImage(4, 4, PixColor.White, PixColor.White);
            PixImage ring = PixImageGen.CreateRectangleImage(6, 6, PixColor.White, PixColor.Transparent);
            Box low = new Box("TestBoxes", solid, 0, 0, 0.2f);
            Box high = new Box("TestBoxes", solid, 3, 3, 0.8f);
            Box far = new Box("TestBoxes", solid, 100, 100, 0.9f);
            Box probe = new Box("TestProbe", solid, 1, 1, 0);
            foreach (Box box in new[] { low, high, far, probe })
            {
                game.AddObject(box);
            }

            // The probe at (1, 1) covers 1 to 4 and overlaps both low (0 to 3) and high (3 to 6);
            // high wins with its priority of 0.8 against 0.2.
            Assert.Same(high, game.CheckCollision(probe, "TestBoxes"));
            // low at (0, 0) is nearer than high at (3, 3); with a range of 1 nothing is found,
            // though low is one pixel away along each axis.
            Assert.Same(low, game.FindClosest(probe, "TestBoxes", 50));
            Assert.Null(game.FindClosest(probe, "TestBoxes", 1));
            game.RemoveObject(high);
            Assert.Same(low, game.CheckCollision(probe, "TestBoxes"));

            // The ring's boxes overlap the probe's, but only its opaque outline counts once it has a mask.
            Box hollow = new Box("TestProbe", ring, -1, -1, 0);
            game.AddObject(hollow);
            Assert.True(game.CheckCollision(hollow, probe));
            hollow.Mask = new PixMask(ring);
            probe.Mask = new PixMask(solid);
            probe.X = probe.Y = 0;
            // The probe at (0, 0) covers 0 to 3, wholly inside the ring's transparent middle, so
            // the masks do not touch.
            Assert.False(game.CheckCollision(hollow, probe));
            probe.X = 1;
            // At x 1 the probe's column 4 lies on the ring's right border.
            Assert.True(game.CheckCollision(hollow, probe));

            // New pixels set on an image reach its mask.
            PixImage changing = PixImageGen.CreateRectangleImage(2, 2, PixColor.White, PixColor.White);
            PixMask changingMask = new PixMask(changing);
            // The new array holds default colors, and the mask made earlier is expected to see
            // them as transparent.
            changing.SetData(new PixColor[4]);
            Assert.Equal(new[] { PixColor.Transparent, PixColor.Transparent }, new[] { changing.GetData()[0], changingMask.MaskData[0] });

            Rectangle ringBox = new Rectangle(0, 0, 6, 6);
            // The rectangle at (2, 2) of size 2 lies in the ring's transparent inside; moved to x
            // 0 it covers the left border.
            Assert.False(game.IntersectPixels(ringBox, hollow.Mask, new Rectangle(2, 2, 2, 2)));
            Assert.True(game.IntersectPixels(ringBox, hollow.Mask, new Rectangle(0, 2, 2, 2)));
            // A circle of radius 1 around (3, 3) stays inside the transparent pixels 1 to 4;
            // radius 3 reaches the border at 0 or 5.
            Assert.False(game.CircleIntersectsPixels(3, 3, 1, ringBox, hollow.Mask));
            Assert.True(game.CircleIntersectsPixels(3, 3, 3, ringBox, hollow.Mask));
            float centerX, centerY;
            // Two 4x4 solids at (0, 0) and (2, 2) overlap on pixels 2 and 3 of each axis, a region
            // from 2 to 4 whose center is (3, 3).
            game.GetIntersectionCenter(new Rectangle(0, 0, 4, 4), probe.Mask, new Rectangle(2, 2, 4, 4), probe.Mask, out centerX, out centerY);
            Assert.Equal(new[] { 3f, 3f }, new[] { centerX, centerY });

            foreach (Box box in new[] { low, far, probe, hollow })
            {
                game.RemoveObject(box);
            }
            // The probe was removed too, and nothing is expected to collide with it any more.
            Assert.Null(game.CheckCollision(probe, "TestBoxes"));
        }

        [Fact]
        public void ParticlesReuseThePoolAdvanceFramesAndDriftToTheirBase()
        {
            // The last argument is the initial size, 1, so the next particle emitted after the
            // Spark ends is expected to reuse the same object.
            PixParticleSystem system = new PixParticleSystem(game.SingleWhitePixelImage, 1, 1, 1);
            // A duration of 0.5 over two frames gives 0.25 seconds a frame: after 0.3 seconds
            // frame 1 shows, after 0.6 the particle is gone.
            system.AddParticleType("Spark", new PixParticleType { Duration = 0.5f, Frames = new[] { 0, 0 } });
            system.AddParticleType("Leaf", new DriftParticle { DriftDY = 100, BaseY = 10 });
            system.Emit("Spark", 0, 0, 0.5f);
            PixParticle spark = system.ActiveParticles.First.Value;
            system.Update(0.3f);
            Assert.Equal(1, spark.CurrentFrame);
            Drawn(system.Draw);
            system.Update(0.3f);
            Assert.Equal(0, system.ActiveParticles.CurrentCount);

            system.Emit("Leaf", 0, 0, 0.5f);
            // The Leaf is the pooled Spark object, with its elapsed time set back to 0.
            Assert.Same(spark, system.ActiveParticles.First.Value);
            Assert.Equal(0, spark.Elapsed);
            // Thirty steps of 0.05 seconds, 1.5 seconds in all, are expected to leave the leaf
            // resting at BaseY 10 with no vertical speed.
            for (int i = 0; i < 30; i++)
            {
                system.Update(0.05f);
            }
            Assert.Equal(new[] { 10f, 0f }, new[] { spark.Y, spark.DY });

            // With no duration set, after 0.3 seconds the particle is still on frame 0 at full
            // alpha; it is appended after the leaf, which is still active.
            system.AddParticleType("Lasting", new PixParticleType { Frames = new[] { 0, 0 } });
            system.Emit("Lasting", 0, 0, 0.5f);
            PixParticle lasting = system.ActiveParticles.Last.Value;
            system.Update(0.3f);
            Assert.Equal(new[] { 0f, 1f }, new[] { lasting.CurrentFrame, lasting.Alpha });
            Drawn(system.Draw);

            system.Emit("Spark", 0, 0, 0.5f);
            system.Clear();
            Assert.Equal(0, system.ActiveParticles.CurrentCount);
        }

        [Fact]
        public void UiLaysOutDocksAndStacksAndRoutesTouchesThroughTheModalStack()
        {
            // Width and height include the padding: the element fills x 700 to 800 and y 430 to
            // 480, and its content starts 10 and 5 pixels in, at (710, 435).
            UIElement corner = new UIElement { Width = 100, Height = 50, HorizontalPadding = 10, VerticalPadding = 5, HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Bottom };
            UIElement fixedWidth = new UIElement { Width = 100 };
            UIElement stretched = new UIElement { HorizontalAlignment = EHorizontalAlignment.Stretch };
            HorizontalStack row = new HorizontalStack { Width = 400, Height = 60 };
            row.Children.Add(fixedWidth);
            row.Children.Add(stretched);
            int presses = 0;
            TouchButton button = new TouchButton("TestButton") { Width = 100, Height = 100, VerticalAlignment = EVerticalAlignment.Center, PressAction = () => presses++ };
            int clicks = 0;
            TextBlock label = new TextBlock("OK") { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Bottom };
            label.Clicked += (sender, e) => ++clicks > 0;
            Dock dock = new Dock();
            foreach (UIElement element in new[] { corner, row, button, label })
            {
                dock.Children.Add(element);
            }
            dock.SetLayout(new UILayout(Vector2.Zero, 800, 480));

            Assert.Equal(new Vector2(710, 435), corner.ContentLayout.Offset);
            // In the 400-wide row the fixed child takes 100 and the stretched child the remaining
            // 300, from x 100.
            Assert.Equal(new[] { 100f, 300f }, new[] { stretched.ContentLayout.Offset.X, stretched.ContentLayout.Width });
            // A 100-high button centered in 480 starts at (480 - 100) / 2 = 190.
            Assert.Equal(190, button.ContentLayout.Offset.Y);

            game.UserInterface.PushActiveInputElement(dock);
            // Two touches with different IDs land on the button at its left-center, yet its
            // PressAction is expected to run once, and the button's name reads as a held input.
            game.UserInterface.HandleTouch(new PixTouch { Position = new Vector2(50, 240), TouchState = EPixTouchState.Pressed });
            game.UserInterface.HandleTouch(new PixTouch { Position = new Vector2(60, 250), TouchState = EPixTouchState.Pressed, TouchID = 1 });
            Assert.True(PixGameBase.InputManager.IsDown("TestButton"));
            Assert.Equal(1, presses);
            // The tap at (400, 476) hits the centered bottom label; the handler returns true on
            // every click.
            game.UserInterface.HandleGesture(new PixGesture { Position = new Vector2(400, 476), GestureType = EPixGestureType.Tap });
            Assert.Equal(1, clicks);
            // The fixture's Touch goes through the game's own touch handling and reaches the label
            // the same way, giving a second click.
            fixture.Touch(400, 476, 0.05f);
            Assert.Equal(2, clicks);
            game.UserInterface.PopActiveInputElement();

            // Only the top of the modal stack gets input.
            game.UserInterface.HandleGesture(new PixGesture { Position = new Vector2(400, 476), GestureType = EPixGestureType.Tap });
            Assert.Equal(2, clicks);
            Assert.NotSame(dock, game.UserInterface.ActiveInputUIElement);
        }

        [Fact]
        public void TouchButtonKindsDPadMenusConsolesAndUiStates()
        {
            game.AddImage("ArrowUp");
            game.AddImage("ArrowDown");
            DPad dpad = new DPad { HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Top };
            BorderedTouchButton bordered = new TextTouchButton("TestText", "Hi") { HorizontalAlignment = EHorizontalAlignment.Right };
            // With two lines kept, adding three lines leaves "two" and "three".
            TextConsole console = new TextConsole { NumLines = 2, Font = game.GetFont("Speech"), VerticalAlignment = EVerticalAlignment.Bottom };
            foreach (string line in new[] { "one", "two", "three" })
            {
                console.AddLine(line);
            }
            Dock dock = new Dock();
            dock.Children.Add(dpad);
            dock.Children.Add(bordered);
            dock.Children.Add(console);
            // UIGameState.Start puts the dock at the top of the UI, so the old root and input
            // element are saved here and put back at the end.
            UIElement oldRoot = game.UserInterface.RootUIElement;
            UIElement oldInput = game.UserInterface.ActiveInputUIElement;
            UIGameState state = new UIGameState(dock);
            state.Start();
            Assert.Same(dock, game.UserInterface.ActiveInputUIElement);
            Drawn(game.UserInterface.Draw);

            Assert.Equal(new[] { "two", "three" }, new[] { ((TextBlock)console.Children[0]).Text, ((TextBlock)console.Children[1]).Text });
            // A held touch near the top-left corner, over the DPad, is expected to hold the Left
            // input.
            game.UserInterface.HandleTouch(new PixTouch { Position = new Vector2(10, 80), TouchState = EPixTouchState.Held });
            Assert.True(PixGameBase.InputManager.IsDown("Left"));
            // A touch over the right-aligned button shows its pressed color on the next draw; the
            // draw after, with no touch, shows the unpressed color again.
            game.UserInterface.HandleTouch(new PixTouch { Position = new Vector2(790, 10), TouchState = EPixTouchState.Moved });
            Drawn(game.UserInterface.Draw);
            Assert.Equal(bordered.PressedBackgroundColor.R, bordered.Child.BackgroundColor.R);
            Drawn(game.UserInterface.Draw);
            Assert.Equal(bordered.UnpressedBackgroundColor.R, bordered.Child.BackgroundColor.R);

            UIMenu menu = new UIMenu();
            menu.Children.Add(new UIElement());
            menu.Children.Add(new UIElement { Visible = false });
            menu.Children.Add(new UIElement());
            // The pressed MenuNext is read after the game update, and the selection is expected to
            // move to index 2, skipping the invisible child at index 1.
            PixGameBase.InputManager.AddPressed("MenuNext");
            game.Update(1f / 30);
            menu.HandleInput(PixGameBase.InputManager);
            Assert.Equal(2, menu.SelectedIndex);
            // A menu with only a hidden child must return from HandleInput; it runs on a
            // background thread, so a call that never returns fails the five-second Join without
            // keeping the test process alive.
            UIMenu hidden = new UIMenu();
            hidden.Children.Add(new UIElement { Visible = false });
            System.Threading.Thread next = new System.Threading.Thread(() => hidden.HandleInput(PixGameBase.InputManager)) { IsBackground = true };
            next.Start();
            Assert.True(next.Join(5000));

            game.UserInterface.RootUIElement = oldRoot;
            game.UserInterface.ActiveInputUIElement = oldInput;
        }

        [Fact]
        public void InputNamesPressesMappingsRepeatRumbleAndMouse()
        {
            PixInputManager input = PixGameBase.InputManager;
            // AddPressed holds the input at once, but WasPressed is true only after the next
            // Update, and only for that one Update.
            input.AddPressed("TestJump");
            Assert.True(input.IsDown("TestJump"));
            Assert.False(input.WasPressed("TestJump"));
            input.Update(0.1f);
            Assert.True(input.WasPressed("TestJump"));
            input.Update(0.1f);
            Assert.False(input.WasPressed("TestJump"));

            input.AddMapping("TestPad", new ButtonMapping(Buttons.A, Buttons.B));
            // No pad button A or B is held, so the mapped input is up.
            Assert.False(input.IsDown("TestPad"));
            input.RepeatDelay = 0.25f;
            // RepeatDelay is passed on to the game pad manager; it is set back to 0 afterwards.
            Assert.Equal(0.25f, input.GamePadManager.RepeatDelay);
            input.RepeatDelay = 0;
            // With rumble off, ForceFeedbackManager is disabled while a vibration is asked for;
            // rumble is then turned back on and the vibration set to zero.
            game.RumbleEnabled = false;
            Assert.False(ForceFeedbackManager.Enabled);
            input.AddVibration(1, 1, 0.1f);
            game.RumbleEnabled = true;
            input.SetVibration(0, 0);

            MouseClickManager mouse = new MouseClickManager();
            List<string> events = new List<string>();
            mouse.LeftButton.Pressed += (o, e) => events.Add("down " + e.Position.X);
            mouse.LeftButton.Released += (o, e) => events.Add("up");
            mouse.WheelScrolled += (o, e) => events.Add("wheel " + e.ScrollWheelDelta);
            // The first state presses the left button at (5, 6); the second releases it and
            // scrolls 120, giving the press, then the release, then the wheel event.
            mouse.UpdateState(new MouseState(5, 6, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            mouse.UpdateState(new MouseState(5, 6, 120, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            Assert.Equal(new[] { "down 5", "up", "wheel 120" }, events);
            // The touch ID of the phone touch, 3, is kept.
            Assert.Equal(3, PixTouch.FromWP7Touch(new TouchLocation(3, TouchLocationState.Pressed, Vector2.Zero)).TouchID);

            PixelEngine.MouseCursor cursor = new PixelEngine.MouseCursor("ArrowLeft", PixColor.Yellow, 2);
            cursor.Update(new MouseState(30, 40, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            Assert.Equal(new Vector2(30, 40), cursor.ScreenPosition);
            // The private crosshair drawable is read by reflection; it takes the cursor's color
            // and twice the image width, from the scale 2.
            PixDrawable crosshair = (PixDrawable)typeof(PixelEngine.MouseCursor).GetField("crosshairTexture", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cursor);
            Assert.Equal(new object[] { PixColor.Yellow, 2f * game.GetImage("ArrowLeft").Width }, new object[] { crosshair.Color, crosshair.Width });
            Drawn(cursor.Draw);
        }

        [Fact]
        public void SoundsKeepToMaxInstancesAndRecycleStoppedOnes()
        {
            // At most two instances: a third is refused while both play.
            PixSound sound = game.AddSound("TestLoop", "Sounds/Static", 2);
            PixSoundInstance first = sound.CreateInstance();
            PixSoundInstance second = sound.CreateInstance();
            first.Play(true);
            second.Play(true);
            Assert.Null(sound.CreateInstance());

            first.Stop();
            // The stopped first instance is handed out again.
            Assert.Same(first, sound.CreateInstance());
            first.SetVolume(0.5f);
            first.Apply3D(new Vector3(1, 0, 0));
            first.Play(false);
            Assert.True(first.IsPlaying);
            second.Stop();
            sound.RecycleOnStop = false;
            // With recycling off, the stopped second instance is not handed out again, and with
            // the first still playing no new one is available.
            Assert.Null(sound.CreateInstance());
            first.Stop();

            game.MasterVolume = 0.5f;
            Assert.Equal(0.5f, SoundEffect.MasterVolume);
            game.MasterVolume = 0.7f;
            game.MusicVolume = 0.3f;
            // With master volume 0.7, MediaPlayer.Volume is 0.3, not 0.7 * 0.3 = 0.21, so the
            // music volume is not multiplied by the master volume.
            Assert.Equal(0.3f, MediaPlayer.Volume, 3);
        }

        /// <summary>
        /// Logs every call it gets and keeps the last transition percent, for the state test to
        /// compare.
        /// </summary>
        private class RecordingState : PixGameState
        {
            public List<string> Calls = new List<string>();
            public float Percent;

            public override void Start() { Calls.Add("Start"); }
            public override void Stop() { Calls.Add("Stop"); }
            public override void Update(float secondsElapsed) { Calls.Add("Update"); }
            public override bool UpdateTransition(float transitionPercent) { Calls.Add("Transition"); Percent = transitionPercent; return true; }
        }

        [Fact]
        public void GameStatesStartStopTransitionSuspendAndResume()
        {
            RecordingState first = new RecordingState { TransitionSeconds = 1f };
            RecordingState second = new RecordingState { TransitionSeconds = 0.5f };
            RecordingState overlay = new RecordingState { UpdateWhenPaused = true };
            game.AddGameState("TestFirst", first);
            game.AddGameState("TestSecond", second);
            game.AddGameState("TestOverlay", overlay);

            game.SetGameState("TestFirst");
            game.Update(0.1f);
            game.SetGameState("TestSecond");
            Assert.Equal("TestSecond", game.CurrentGameState);
            game.Update(0.1f);
            Assert.Equal(new[] { "Start", "Update", "Transition" }, first.Calls);
            // After 0.1 of the first state's one-second transition the percent is 0.9, counting
            // down from 1.
            Assert.Equal(0.9f, first.Percent, 3);
            // Once the transition has run out, the first state is stopped.
            game.Update(1f);
            Assert.Equal("Stop", first.Calls[first.Calls.Count - 1]);

            int resumed = 0;
            // Pushing the overlay suspends the second state; the action is kept to run when the
            // overlay is popped.
            game.PushGameState("TestOverlay", false, () => resumed++);
            Assert.True(second.Suspended);
            game.PauseGame();
            game.Update(0.1f);
            // The overlay, marked UpdateWhenPaused, is still updated while the game is paused.
            Assert.Equal(new[] { "Start", "Update" }, overlay.Calls);
            Assert.Equal(new[] { "Start", "Update", "Update" }, second.Calls);
            game.ResumeGame();

            game.PopGameState();
            // Popping the overlay runs the resume action once and makes the second state current
            // again, without starting it a second time.
            Assert.Equal(1, resumed);
            Assert.Equal("TestSecond", game.CurrentGameState);
            game.Update(0.6f);
            // The overlay is stopped once 0.6 seconds have run.
            Assert.Equal("Stop", overlay.Calls[overlay.Calls.Count - 1]);
            Assert.Equal(1, second.Calls.FindAll(call => call == "Start").Count);

            // Leaves the shared game in the InGame state and steps it for the tests that follow.
            game.SetGameState("InGame");
            fixture.Step(0.2f);
        }

        [Fact]
        public void SequencesRunStepsByLengthAndFinishCheck()
        {
            int started = 0, updates = 0;
            bool done = false;
            ScriptedSequence sequence = new ScriptedSequence();
            sequence.Steps = new[]
            {
                new SequenceStep { StartAction = () => started++, StepLengthSeconds = 1, UpdateAction = seconds => updates++ },
                new SequenceStep { StartAction = () => started++, FinishCheck = s => done },
                new SequenceStep { StartAction = () => started++, StepLengthSeconds = 5, FinishCheck = s => done },
            };
            sequence.Start();
            // After 0.6 seconds the first, one-second step is still running; after 1.2 the second
            // step has started, and both updates ran the first step's UpdateAction.
            sequence.Update(0.6f);
            Assert.Equal(1, started);
            sequence.Update(0.6f);
            Assert.Equal(new[] { 2, 2 }, new[] { started, updates });
            // The second step has no length and waits on its FinishCheck, so even 10 seconds do
            // not end it.
            sequence.Update(10);
            Assert.Equal(2, started);
            done = true;
            sequence.Update(0.1f);
            Assert.Equal(3, started);
            // With done true the third step ends too, and no fourth step starts.
            sequence.Update(0.1f);
            sequence.Update(0.1f);
            Assert.Equal(3, started);
        }

        [Fact]
        public void SavesRoundTripPrefsAndXmlThroughIsolatedStorage()
        {
            game.InitializeStorageManager();
            Assert.True(game.StorageIsAvailable);
            StorageManager storage = new StorageManager();
            // Reset and one Update must leave the storage manager resolved before any save.
            storage.Reset();
            storage.Update(0.1f);
            Assert.True(storage.IsResolved);
            PixSaveState.DeleteAll();
            PixSaveState.SetInt("TestLevel", -3);
            PixSaveState.SetFloat("TestVolume", 0.25f);
            PixSaveState.SetString("TestName", "Sam Whitfield");
            PixSaveState.SetString("TestNone", null);
            PixSaveState.Save();
            // DeleteAll clears the values, and Load is expected to bring back a negative int, a
            // float and a string from the saved data.
            PixSaveState.DeleteAll();
            Assert.False(PixSaveState.HasKey("TestLevel"));
            PixSaveState.Load();
            Assert.Equal(-3, PixSaveState.GetInt("TestLevel"));
            Assert.Equal(0.25f, PixSaveState.GetFloat("TestVolume"));
            Assert.Equal("Sam Whitfield", PixSaveState.GetString("TestName"));

            ImageManifest saved = new ImageManifest();
            saved.Entries.Add(new ImageManifestEntry { ImageName = "Saved", UsedWidth = 9 });
            // The manifest is written as XML to save storage and read back with its type; after
            // deletion the file no longer exists.
            game.WriteSaveData("TestSave.xml", saved);
            Assert.True(game.SaveFileExists("TestSave.xml"));
            ImageManifest read = (ImageManifest)game.ReadSaveData("TestSave.xml", typeof(ImageManifest));
            Assert.Equal(new object[] { "Saved", 9 }, new object[] { read.Entries[0].ImageName, read.Entries[0].UsedWidth });
            game.DeleteSaveFile("TestSave.xml");
            Assert.False(game.SaveFileExists("TestSave.xml"));
        }
    }

    public class HelperTests
    {
        [Fact]
        public void RandomNumbersRepeatFromASeedAndStayInRange()
        {
            PixRandom zero = new PixRandom(0);
            // A seed of 0 still yields changing numbers.
            Assert.NotEqual(zero.Next(), zero.Next());
            PixRandom a = new PixRandom(7), b = new PixRandom(7);
            for (int i = 0; i < 100; i++)
            {
                Assert.Equal(a.Next(), b.Next());
                Assert.InRange(a.Next(10), 0, 9);
                Assert.InRange(a.RandomBracket(5, 1), 4, 6);
                float far = a.RandomBracket(0, 2, 3);
                // The value lies 2 to 3 away from 0, on either side.
                Assert.InRange(Math.Abs(far), 2, 3);
                Assert.InRange(a.RandomVector(1, 2).Length(), 0.999f, 2.001f);
                // b makes the same calls as a in the same order, so the two generators stay in
                // step and the Next values at the top of the loop stay equal.
                b.Next(10);
                b.RandomBracket(5, 1);
                b.RandomBracket(0, 2, 3);
                b.RandomVector(1, 2);
            }
        }

        [Fact]
        public void BucketsHandOutEveryEntryBeforeRepeating()
        {
            RandomBucket<string> bucket = new RandomBucket<string>(new PixRandom(3)).Add("a", 1).Add("b", 2);
            // a once and b twice fill the bucket: three draws hand out each entry as often as its
            // count.
            List<string> round = new List<string> { bucket.Choose(), bucket.Choose(), bucket.Choose() };
            round.Sort();
            Assert.Equal(new[] { "a", "b", "b" }, round);
            Assert.Equal(0, bucket.ChooseCount());
            bucket.Choose();
            // The empty bucket refills on the next draw: 3 entries, one drawn, leaves 2.
            Assert.Equal(2, bucket.ChooseCount());
            bucket.Reset();
            Assert.Equal(3, bucket.ChooseCount());

            BoolBucket coin = new BoolBucket(new PixRandom(5));
            // Each round of the bool bucket holds one true and one false, so two draws differ.
            Assert.NotEqual(coin.Choose(), coin.Choose());
        }

        [Fact]
        public void UtilitiesModNumbersLerpAndAngles()
        {
            // Mod(-1, 5) gives 4, never a negative result.
            Assert.Equal(new[] { 4, 0, 2 }, new[] { PixUtil.Mod(-1, 5), PixUtil.Mod(10, 5), PixUtil.Mod(7, 5) });
            // -42 padded to four digits gives "-0042"; without a width 7 is written as it is.
            Assert.Equal("-0042|7", new StringBuilder().AppendNumber(-42, 4).Append('|').AppendNumber(7).ToString());
            Assert.Equal(7.5f, PixUtil.Lerp(5f, 10f, 0.5f));
            // 2.5 is a quarter of the way from 0 to 10.
            Assert.Equal(2.5f, PixUtil.Interpolate(0, 10, 1, 4));
            // The difference takes the short way across zero, -0.2, not 2 pi - 0.2.
            Assert.Equal(-0.2f, PixUtil.AngularDifference(0.1f, PixUtil.TwoPi - 0.1f), 4);
            Assert.Equal(3 * PixUtil.PiOver2, PixUtil.ToPositiveAngle(-PixUtil.PiOver2), 4);
            // The vector (0, 1) has the angle 3 pi / 2, and the unit vector of pi / 2 has Y -1:
            // the angle runs the other way from the Y axis.
            Assert.Equal(3 * PixUtil.PiOver2, PixUtil.GetAngle(new Vector2(0, 1)), 4);
            Assert.Equal(1, PixUtil.GetAngleUnitVector(PixUtil.PiOver2).Y * -1, 4);
            Assert.Equal(new[] { 0, 10, 5 }, new[] { PixUtil.Clamp(-3, 0, 10), PixUtil.Clamp(12, 0, 10), PixUtil.Clamp(5, 0, 10) });
        }

        [Fact]
        public void ColorsLerpPremultiplyAndConvertFromText()
        {
            PixColor half = PixColor.Lerp(PixColor.Black, PixColor.White, 0.5f);
            // Halfway from 0 to 255 is 127.5, kept as 127; alpha stays 255.
            Assert.Equal(new byte[] { 127, 255 }, new[] { half.R, half.A });
            PixColor premultiplied = PixColor.FromNonPremultiplied(new PixColor(200, 100, 50, 128));
            // Each channel is multiplied by 128 / 255: 200 gives 100, 100 gives 50, 50 gives 25.
            Assert.Equal(new byte[] { 100, 50, 25, 128 }, new[] { premultiplied.R, premultiplied.G, premultiplied.B, premultiplied.A });
            // 255 * 0.4 = 102; multiplying a color by 0.5 leaves its alpha of 128 as it is.
            Assert.Equal(new byte[] { 102, 128 }, new[] { (PixColor.White * 0.4f).G, (new PixColor(255, 255, 255, 128) * 0.5f).A });

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(PixColor));
            PixColor parsed = (PixColor)converter.ConvertFrom("1, 2, 3, 4");
            // The converter reads and writes a color as four comma-separated numbers.
            Assert.Equal("1, 2, 3, 4", converter.ConvertTo(parsed, typeof(string)));
            Assert.Equal(new Microsoft.Xna.Framework.Color(1, 2, 3, 4), parsed.ToXNAColor());
        }

        [Fact]
        public void PoolsHandBackReleasedObjectsAndFramesAreCounted()
        {
            ObjectPool<PixParticle> pool = new ObjectPool<PixParticle>(1);
            PixParticle first = pool.ObtainObject();
            // The pool of size 1 still hands out a new object when it is empty, and a released
            // object is the next one obtained.
            PixParticle second = pool.ObtainObject();
            Assert.NotSame(first, second);
            pool.ReleaseObject(second);
            Assert.Same(second, pool.ObtainObject());

            PixObjectPool<PixObject> objects = new PixObjectPool<PixObject>(1);
            PixObject obj = objects.ObtainPixObject();
            objects.ReleasePixObject(obj);
            Assert.Same(obj, objects.ObtainPixObject());

            FPSCounter counter = new FPSCounter();
            counter.RegisterFrame(0.1f);
            counter.RegisterFrame(0.05f);
            // No average is reported after two frames; after the third, three frames over 0.3
            // seconds give 10, and the longest frame, 0.15 seconds, gives 1 / 0.15.
            Assert.Equal(0, counter.AverageFPS);
            counter.RegisterFrame(0.15f);
            Assert.Equal(10, counter.AverageFPS, 3);
            Assert.Equal(1 / 0.15f, counter.LongestFPS, 3);
        }
    }
}
