/*
 * Sets up and runs the game on top of the adventure and pixel engine base classes. The constructor
 * picks a pixel scale from the screen size class. LoadContent registers assets, input mappings,
 * the UI tree and the game states, and StartGame builds the rooms, links paired doors and sound
 * paths, and places the player. Update moves the current room along with the camera's focus
 * entity, updates every room while play runs, and steps a full-screen black overlay toward a
 * target alpha. The pause menu and popups share the UI input stack: each show pushes an active
 * input element and each hide or close pops one, so these calls must stay paired.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Phone.Tasks;

namespace Alone
{
    /// <summary>
    /// Size class chosen by the caller; the constructor turns each value into a whole-number
    /// PixelScale.
    /// </summary>
    public enum EScreenSize
    {
        Small,
        Medium,
        Large,
        XLarge
    };

    public class AloneGame : AdventureGame
    {
        /// <summary>
        /// The touch flag goes into a static field shared by every instance. The size class then
        /// maps to a scale: Small 3, Medium 6, Large 7, XLarge 9. Any other value leaves PixelScale
        /// as the base class set it.
        /// </summary>
        public AloneGame(int width, int height, EScreenSize screenSize, bool useTouchInput)
            : base(width, height)
        {
            AloneGame.UseTouchInput = useTouchInput;

            ScreenSize = screenSize;

            switch (ScreenSize)
            {
                case EScreenSize.Small:
                    PixelScale = 3;
                    break;
                case EScreenSize.Medium:
                    PixelScale = 6;
                    break;
                case EScreenSize.Large:
                    PixelScale = 7;
                    break;
                case EScreenSize.XLarge:
                    PixelScale = 9;
                    break;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // The base Initialize runs first; after this line the touch panel reports only these
            // gesture types.
            TouchPanel.EnabledGestures = GestureType.Tap | GestureType.DoubleTap | GestureType.Hold |
                GestureType.FreeDrag | GestureType.Pinch | GestureType.Flick;
        }

        /// <summary>
        /// Asset names resolved against DefaultImagePath in LoadContent; UI code later uses the
        /// same strings, for example ArrowLeft and ArrowRight for the move buttons.
        /// </summary>
        private static readonly string[] imageNames = new string[]
        {
            "ArrowLeft", "ArrowRight", "AtticDarkness", "AtticDarknessOpen", "BackRoomBack", "BackRoomBasement",
            "BackRoomFront", "Backyard", "Bed", "BedParents", "Bedroom", "BedroomBrother", "BedroomParents",
            "BrarafenSoftware", "Brother", "BrotherBed", "BrotherPyjamas", "BusTire", "Car", "Chair", "ChairCenter",
            "ChairLeft", "ChairRight", "ClothesDryer", "Cloud1", "Cloud2", "ComicBook", "Crates", "Cupboard", "Dad",
            "Detergent", "DiningRoom", "DiningTable", "Dog", "DogHouse", "Door", "Dresser", "EndTable", "FlowerBush",
            "Fridge", "FrontFence", "FrontStreet", "FrontYard", "Furnace", "Garage", "GarageDoor", "Girl", "GirlOnBus",
            "GrandfatherClock", "Hallway", "HouseWallBack", "HouseWallFront", "Key", "KidsOnBus", "Kitchen",
            "KitchenShelf", "Kitten", "KittyBed", "KungFuPoster", "Ladder", "Lamp", "LaundryRoom", "Lawnmower",
            "LeftStreet", "LivingRoom", "Mom", "Neighbor", "PaintingFamily", "PaintingGirlBedroom", "PaintingSunset",
            "PopupOutlineLarge", "Porch", "PorchFence", "Pyjamas", "RCCar", "RoofLeft", "RoofOutsideBack",
            "RoofOutsideFront", "RoofRight", "SatteliteDish", "Schoolbus", "Screwdriver", "Shelves", "SideDoor",
            "SideDoorOpen", "SideWindow", "Sink", "Smoke", "Sprinkler", "StairsDown", "StairsUp", "Steak", "Stove",
            "TV", "Table", "Trapdoor", "Tree", "Underground", "Vase", "WallSwitch", "WashingMachine", "Window",
            "WindowOpen", "WindowOutside", "WineBottle", "Yarn", "Z"
        };

        /// <summary>
        /// Resolved against DefaultSoundPath; PlaySound calls elsewhere, such as MenuSelect, use
        /// these same names.
        /// </summary>
        private static readonly string[] soundNames = new string[]
        {
            "Bus", "BusStop", "Click", "ClothesDryer", "DefaultItem", "DogBark", "Faucet", "GarageDoor", "GlassBreak",
            "Ladder", "LadderExtend", "Lawnmower", "LawnmowerSputter", "MenuBack", "MenuMove", "MenuSelect", "Meow1",
            "Meow2", "MomPhone", "OpenDoor", "OpenWindow", "RemoteCar", "SatteliteBreak", "Snoring", "Spark",
            "Sprinkler", "Static", "Step", "TVAd", "TVNews", "TVSitcom", "Tick", "TimerRing", "TimerRingHigh", "Tock",
            "WashingMachine", "WaterPour", "WineBottle", "Zipper"
        };

        /// <summary>
        /// Order matters here: asset paths come before the asset loops, and fonts come before the
        /// UI elements that look them up. The UI tree is built before the game states, and
        /// SetGameState runs last.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // The AddImage and AddSound loops below resolve their names against these paths, so
            // the paths must be set first.
            DefaultImagePath = "Textures";
            DefaultSoundPath = "Sounds";
            DefaultMusicPath = "Music";
            DefaultFontPath = "Fonts";

            foreach (string imageName in imageNames)
            {
                AddImage(imageName);
            }
            foreach (string soundName in soundNames)
            {
                AddSound(soundName);
            }
            AddFont("LargeFont");
            // AddFont returns the loaded font, which is kept as DefaultFont; Speech must be added
            // before the GetFont("Speech") call below.
            DefaultFont = AddFont("Speech");

            // The phone's Back button drives the pause menu, menus and dialogs; touch buttons press the other names.
            InputManager.AddMapping("Interact", new ButtonMapping(Buttons.A));
            // One button can serve several names: A serves Interact, Interrupt and MenuSelect, and
            // X serves Item, PurchaseGame, RateGame and VistWebsite, so a single press can count
            // for every name mapped to it.
            InputManager.AddMapping("Item", new ButtonMapping(Buttons.X));
            InputManager.AddMapping("Left", new ButtonMapping(Buttons.DPadLeft, Buttons.LeftThumbstickLeft));
            InputManager.AddMapping("Right", new ButtonMapping(Buttons.DPadRight, Buttons.LeftThumbstickRight));
            InputManager.AddMapping("PauseGame", new ButtonMapping(Buttons.Back, Buttons.Start));
            InputManager.AddMapping("Interrupt", new ButtonMapping(Buttons.A, Buttons.Start));
            InputManager.AddMapping("MenuSelect", new ButtonMapping(Buttons.A));
            InputManager.AddMapping("MenuBack", new ButtonMapping(Buttons.Back, Buttons.B));
            InputManager.AddMapping("MenuNext", new ButtonMapping(Buttons.DPadDown, Buttons.LeftThumbstickDown));
            InputManager.AddMapping("MenuPrevious", new ButtonMapping(Buttons.DPadUp, Buttons.LeftThumbstickUp));
            InputManager.AddMapping("MenuLeft", new ButtonMapping(Buttons.DPadLeft, Buttons.LeftThumbstickLeft));
            InputManager.AddMapping("MenuRight", new ButtonMapping(Buttons.DPadRight, Buttons.LeftThumbstickRight));
            InputManager.AddMapping("ContinueOrBack", new ButtonMapping(Buttons.Back, Buttons.B));
            InputManager.AddMapping("PurchaseGame", new ButtonMapping(Buttons.X));
            InputManager.AddMapping("RateGame", new ButtonMapping(Buttons.X));
            InputManager.AddMapping("MoreGames", new ButtonMapping(Buttons.Y));
            InputManager.AddMapping("VistWebsite", new ButtonMapping(Buttons.X));

            // Children go into the root dock in this order: fade overlay, letterbox, action
            // prompts, touch buttons, pause menu stack, and last a screen-wide Interrupt button.
            // Popups are appended after them at run time.
            baseDock = new Dock();
            // Stretched over the whole screen; Update rewrites its background colour on every call
            // to match currentOverlayAlpha.
            fadeOverlay = new UIElement() { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch };
            baseDock.Children.Add(fadeOverlay);
            LetterBox = new LetterBox() { Visible = false };
            baseDock.Children.Add(LetterBox);

            // The prompt style follows the static UseTouchInput flag, which must already be set by
            // the constructor.
            actionContextDisplay = new ActionContextDisplay(GetFont("Speech"), PixColor.Yellow, PixColor.White,
                UseTouchInput ? EActionContextDisplayType.Touch : EActionContextDisplayType.GamePad)
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Top
            };
            baseDock.Children.Add(actionContextDisplay);

            // Stays hidden until StartGame shows it with touch input on, and EndGame hides it
            // again.
            inputButtonDock = new Dock() { Visible = false };
            HorizontalStack moveButtons = new HorizontalStack() { VerticalAlignment = EVerticalAlignment.Bottom };
            moveButtons.Children.Add(new ArrowTouchButton("Left") { Child = new ImageElement("ArrowLeft"), HorizontalPadding = 10, VerticalPadding = 10 });
            moveButtons.Children.Add(new ArrowTouchButton("Right") { Child = new ImageElement("ArrowRight"), HorizontalPadding = 10, VerticalPadding = 10 });
            inputButtonDock.Children.Add(moveButtons);
            HorizontalStack actionButtons = new HorizontalStack() { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Bottom };
            actionButtons.Children.Add(new TextTouchButton("Interact") { HorizontalPadding = 10, VerticalPadding = 10 });
            actionButtons.Children.Add(new TextTouchButton("Item") { HorizontalPadding = 10, VerticalPadding = 10 });
            inputButtonDock.Children.Add(actionButtons);
            baseDock.Children.Add(inputButtonDock);

            // These two items are kept in fields so that ShowPauseMenu and GamePurchased can
            // switch their visibility by trial state.
            purchaseMenuItem = new GameMenuItem() { Name = "Purchase Full Game", SelectAction = PurchaseGame };
            rateGameItem = new GameMenuItem() { Name = "Rate Game", SelectAction = RateGame };
            // HidePauseMenu serves both as the Resume action and as the second constructor
            // argument of the menu.
            pauseMenu = new GameMenu(new List<GameMenuItem>
            {
                new GameMenuItem() { Name = "Resume", SelectAction = HidePauseMenu },
                purchaseMenuItem,
                rateGameItem,
                new GameMenuItem() { Name = "More Games", SelectAction = () => PushGameState("OtherGames", false) },
                new GameMenuItem() { Name = "About", SelectAction = ShowAbout },
                new GameMenuItem() { Name = "Exit", SelectAction = ShowExitConfirmation }
            }, HidePauseMenu);
            // Hidden and empty until ShowPauseMenu clears it and pushes the pause menu.
            pauseMenuStack = new BackPopStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                Visible = false
            };
            baseDock.Children.Add(pauseMenuStack);

            // A tap anywhere else skips the logo and the intro.
            baseDock.Children.Add(new TouchButton("Interrupt") { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch });

            // baseDock is the bottom of the input stack; the pause menu and popups are pushed
            // above it and popped back to it.
            UserInterface.RootUIElement = baseDock;
            UserInterface.ActiveInputUIElement = baseDock;

            endingSequence = new EndingSequence();

            // States are registered by name: the menu pushes OtherGames with a false flag, and
            // LoadPhoneStore switches to InGame.
            AddGameState("Logo", new BrarafenLogoState());
            AddGameState("Intro", new IntroGameState());
            AddGameState("InGame", new InGameState());
            AddGameState("OtherGames", new OtherGamesState());
            SetGameState("Logo");
        }

        public EScreenSize ScreenSize
        {
            get;
            private set;
        }

        /// <summary>
        /// Casts the engine's singleton; the result is null if the running game is not an
        /// AloneGame.
        /// </summary>
        public static AloneGame Instance
        {
            get { return PixGame.Instance as AloneGame; }
        }

        /// <summary>
        /// Hides the base Player with a typed view; the getter yields null if the stored player is
        /// not an AlonePlayer.
        /// </summary>
        public new AlonePlayer Player
        {
            get { return base.Player as AlonePlayer; }
            protected set { base.Player = value; }
        }

        List<Kitten> kittens = new List<Kitten>();
        public List<Kitten> Kittens
        {
            get { return kittens; }
        }


        private Dock baseDock;

        /// <summary>
        /// Static, so it is shared by every instance; the constructor sets it, and the setup,
        /// StartGame and EndGame read it.
        /// </summary>
        public static bool UseTouchInput;

        private Dock mainDock;
        private ActionContextDisplay actionContextDisplay;

        private bool inGame;
        private bool inCredits;
        private EndingSequence endingSequence;
        private BackPopStack pauseMenuStack;
        private GameMenu pauseMenu;
        private GameMenuItem purchaseMenuItem;
        private GameMenuItem rateGameItem;
        private Dock inputButtonDock;

        public ActionContextDisplay ActionContextDisplay
        {
            get { return actionContextDisplay; }
        }

        public LetterBox LetterBox { get; set; }

        public const float DefaultBloomSaturation = 1.25f;
        public const float DefaultBaseSaturation = 1.0f;
        public const float DefaultBloomThreshold = 0.7f;
        public const float DefaultBloomBlur = 3.0f;

        private UIElement fadeOverlay;
        /// <summary>
        /// Step added to or subtracted from the overlay alpha on each Update call, not scaled by
        /// elapsed time.
        /// </summary>
        public float FadeSpeed
        {
            get { return fadeSpeed; }
            set { fadeSpeed = value; }
        }
        /// <summary>
        /// At 0.01, fading from 1 to 0 takes about 100 updates.
        /// </summary>
        private float fadeSpeed = 0.01f;
        
        public float DesiredOverlayAlpha
        {
            get { return desiredOverlayAlpha; }
            set { desiredOverlayAlpha = value; }
        }
        /// <summary>
        /// The alpha that Update moves currentOverlayAlpha toward, 0 meaning a clear overlay.
        /// </summary>
        private float desiredOverlayAlpha = 0.0f;

        public float CurrentOverlayAlpha
        {
            get { return currentOverlayAlpha; }
            set { currentOverlayAlpha = value; }
        }
        /// <summary>
        /// The overlay alpha drawn right now, copied into fadeOverlay's colour each Update.
        /// </summary>
        private float currentOverlayAlpha;

        /// <summary>
        /// Rebuilds the whole world. It shows the touch buttons, clears objects, creates and
        /// registers each room by name, links doors in both directions, adds one-way sound paths
        /// and clouds, then adds the player and snaps the camera onto them. GetRoom elsewhere
        /// depends on these exact room names.
        /// </summary>
        public void StartGame()
        {
            if (AloneGame.UseTouchInput)
            {
                inputButtonDock.Visible = true;
                PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            }

            // Objects from an earlier run, such as the ending sequence, are removed before
            // anything new is added.
            RemoveAllObjects();
            inGame = true;
            // The screen starts fully black and fades to clear at fadeSpeed per update.
            desiredOverlayAlpha = 0.0f;
            currentOverlayAlpha = 1.0f;
            BackgroundColor = new PixColor(41, 147, 200);

            FrontStreet frontStreet = new FrontStreet();
            AddRoom("FrontStreet", frontStreet);

            Room leftStreet = new Room(-Room.RoomWidth * 3, 0, "LeftStreet");
            AddRoom("LeftStreet", leftStreet);
   
            FrontYard frontYard = new FrontYard();
            AddRoom("FrontYard", frontYard);

            LivingRoom livingRoom = new LivingRoom();
            AddRoom("LivingRoom", livingRoom);

            Kitchen kitchen = new Kitchen();
            AddRoom("Kitchen", kitchen);

            Hallway hallway = new Hallway();
            AddRoom("Hallway", hallway);
            // Each link is set on both doors, so that each door of a pair points to the other.
            kitchen.StairsUp.OtherDoor = hallway.StairsDown;
            hallway.StairsDown.OtherDoor = kitchen.StairsUp;

            DiningRoom diningRoom = new DiningRoom();
            AddRoom("DiningRoom", diningRoom);

            RoofRight roofRight = new RoofRight();
            AddRoom("RoofRight", roofRight);

            RoofLeft roofLeft = new RoofLeft();
            AddRoom("RoofLeft", roofLeft);

            Porch porch = new Porch();
            AddRoom("Porch", porch);

            livingRoom.Door.OtherDoor = porch.Door;
            porch.Door.OtherDoor = livingRoom.Door;

            Garage garage = new Garage();
            AddRoom("Garage", garage);

            Backyard backyard = new Backyard();
            AddRoom("Backyard", backyard);

            Bedroom bedroom = new Bedroom();
            AddRoom("Bedroom", bedroom);

            BedroomBrother bedroomBrother = new BedroomBrother();
            AddRoom("BedroomBrother", bedroomBrother);
            hallway.BrotherDoor.OtherDoor = bedroomBrother.Door;
            bedroomBrother.Door.OtherDoor = hallway.BrotherDoor;

            BedroomParents bedroomParents = new BedroomParents();
            AddRoom("BedroomParents", bedroomParents);

            WallOutsideBack wallOutsideBack = new WallOutsideBack();
            AddRoom("WallOutsideBack", wallOutsideBack);
            bedroomParents.Window.OtherDoor = wallOutsideBack.Window;
            wallOutsideBack.Window.OtherDoor = bedroomParents.Window;

            // Plain rooms with no subclass. Their coordinates are multiples of RoomWidth and
            // RoomHeight, and the outside-wall and roof views are offset by -10000 on the second
            // axis.
            AddRoom("WallOutsideFront", new Room(0, -10000 - Room.RoomHeight, "HouseWallFront"));

            AddRoom("FrontFromBehind", new Room(Room.RoomWidth, -10000, "FrontYard"));

            AddRoom("RoofOutsideBack", new Room(-Room.RoomWidth, -10000 - Room.RoomHeight * 2, "RoofOutsideBack"));
            AddRoom("RoofOutsideFront", new Room(0, -10000 - Room.RoomHeight * 2, "RoofOutsideFront"));

            BackRoomFront backRoomFront = new BackRoomFront();
            AddRoom("BackRoomFront", backRoomFront);

            BackRoomBack backRoomBack = new BackRoomBack();
            AddRoom("BackRoomBack", backRoomBack);

            backRoomFront.Door.OtherDoor = backRoomBack.Door;
            backRoomBack.Door.OtherDoor = backRoomFront.Door;

            BackRoomBasement backRoomBasement = new BackRoomBasement();
            AddRoom("BackRoomBasement", backRoomBasement);
            backRoomFront.StairsDown.OtherDoor = backRoomBasement.StairsUp;
            backRoomBasement.StairsUp.OtherDoor = backRoomFront.StairsDown;

            LaundryRoom laundryRoom = new LaundryRoom();
            AddRoom("LaundryRoom", laundryRoom);

            Room underground = new Room(Room.RoomWidth, Room.RoomHeight, "Underground");
            AddRoom("Underground", underground);

            // Each call is one-way, with the listener room on the left. For example, frontStreet
            // hears frontYard at 0.3, but no call makes frontYard hear frontStreet.
            frontStreet.PropagateSoundFrom(frontYard, 0.3f);

            livingRoom.PropagateSoundFrom(frontYard, 0.2f);
            livingRoom.PropagateSoundFrom(kitchen, 0.2f);
            livingRoom.PropagateSoundFrom(bedroom, 0.1f);

            porch.PropagateSoundFrom(livingRoom, 0.1f);
            porch.PropagateSoundFrom(frontYard, 0.2f);

            garage.PropagateSoundFrom(kitchen, 0.1f);

            kitchen.PropagateSoundFrom(livingRoom, 0.2f);
            kitchen.PropagateSoundFrom(diningRoom, 0.2f);
            kitchen.PropagateSoundFrom(hallway, 0.1f);

            hallway.PropagateSoundFrom(kitchen, 0.2f);
            hallway.PropagateSoundFrom(bedroom, 0.1f);
            hallway.PropagateSoundFrom(diningRoom, 0.2f);

            bedroomParents.PropagateSoundFrom(hallway, 0.2f);
            bedroomParents.PropagateSoundFrom(diningRoom, 0.2f);

            bedroom.PropagateSoundFrom(frontYard, 0.2f);
            bedroom.PropagateSoundFrom(livingRoom, 0.2f);
            bedroom.PropagateSoundFrom(kitchen, 0.2f);
            bedroom.PropagateSoundFrom(hallway, 0.2f);
            bedroom.PropagateSoundFrom(diningRoom, 0.2f);

            diningRoom.PropagateSoundFrom(kitchen, 0.2f);
            diningRoom.PropagateSoundFrom(laundryRoom, 0.2f);
            diningRoom.PropagateSoundFrom(bedroomParents, 0.2f);

            backRoomFront.PropagateSoundFrom(diningRoom, 0.2f);
            backRoomFront.PropagateSoundFrom(backRoomBasement, 0.2f);

            backRoomBasement.PropagateSoundFrom(backRoomFront, 0.2f);
            backRoomBasement.PropagateSoundFrom(laundryRoom, 0.2f);

            laundryRoom.PropagateSoundFrom(diningRoom, 0.2f);
            laundryRoom.PropagateSoundFrom(backRoomBasement, 0.2f);

            // Clouds span from one room width left of the front street to one room width right of
            // the dining room, and MinX and MaxX bound each cloud to that range.
            float minX = frontStreet.StartX - Room.RoomWidth;
            float maxX = diningRoom.EndX + Room.RoomWidth;
            float cloudStartX = minX;
            // Starts at 0.99, and each later cloud is 0.0001 deeper, so no two clouds share a
            // depth.
            float cloudStartDepth = 0.99f;
            while (cloudStartX < maxX)
            {
                Cloud cloud = new Cloud();
                cloud.Depth = cloudStartDepth;
                cloud.X = cloudStartX;
                cloud.MinX = minX;
                cloud.MaxX = maxX;

                cloud.Y = -15 + PixGame.Random.Next(20) * PixelScale;
                cloud.DX = 2.0f + PixGame.Random.Next() * 2.5f * PixelScale;
                AddObject(cloud);

                cloudStartX += Room.RoomWidth * (0.5f + PixGame.Random.Next() * 0.5f);
                cloudStartDepth += 0.0001f;
            }

            // The player is added after the rooms and clouds.
            Player = new AlonePlayer();
            AddObject(Player);

            desiredOverlayAlpha = 0.0f;
            currentOverlayAlpha = 1.0f;

            
            // The room is set before positioning, because the X and Y below read CurrentRoom: X is
            // 85 scaled pixels from the room start, and the player's feet rest on FloorMid.
            SetRoom(GetRoom("FrontStreet"));
            Player.X = CurrentRoom.StartX + PixelScale * 85;
            Player.Y = CurrentRoom.FloorMid - Player.Height;
            CameraFocusEntity = Player;
            // Snaps the camera to the player instead of moving it gradually, and updates it at
            // once so the first frame is already framed.
            MoveCameraInstantly = true;

            UpdateCamera();
        }

        /// <summary>
        /// Stops room and particle updates by clearing inGame, hides the touch buttons, and adds
        /// the ending sequence built in LoadContent as an object.
        /// </summary>
        public void EndGame()
        {
            inGame = false;
            inCredits = true;

            if (AloneGame.UseTouchInput)
            {
                inputButtonDock.Visible = false;
                UserInterface.NeedLayoutUpdate = true;
            }

            AddObject(endingSequence);
        }

        /// <summary>
        /// The prompt text changes, so the layout is flagged for a refresh.
        /// </summary>
        public void SetActionContext(string interactText, string itemText)
        {
            actionContextDisplay.SetText(interactText, itemText);
            UserInterface.NeedLayoutUpdate = true;
        }

        /// <summary>
        /// Jumps the overlay to fromAlpha at once and then fades toward toAlpha; the two-argument
        /// overload below keeps the current alpha instead.
        /// </summary>
        public void Fade(float fromAlpha, float toAlpha, float speed)
        {
            currentOverlayAlpha = fromAlpha;
            desiredOverlayAlpha = toAlpha;
            fadeSpeed = speed;
        }

        public void Fade(float toAlpha, float speed)
        {
            desiredOverlayAlpha = toAlpha;
            fadeSpeed = speed;
        }

        /// <summary>
        /// Room, camera and particle updates run only while playing and unpaused. The fade and the
        /// pause check run in every state, so the pause menu's fade still moves while the game is
        /// paused.
        /// </summary>
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (inGame && !Paused)
            {
                // The current room follows whichever room the camera focus entity is in, so
                // walking through a door changes rooms.
                SetRoom(CameraFocusEntity.Room);
                UpdateCamera();
                // Every room is updated, not only the current one, so rooms off screen keep
                // running.
                foreach (Room room in AllRooms)
                {
                    room.Update(secondsElapsed);
                }

                PixelParticleSystem.Update(secondsElapsed);
            }

            // The alpha snaps to the target when within 0.01 and otherwise steps by fadeSpeed,
            // clamped so it never passes the target. For example, from 0 toward 0.9 at 0.04 it
            // reaches 0.88 after 22 steps and is clamped to 0.9 on the 23rd.
            if (Math.Abs(currentOverlayAlpha - desiredOverlayAlpha) < 0.01f)
            {
                currentOverlayAlpha = desiredOverlayAlpha;
            }
            else if (currentOverlayAlpha < desiredOverlayAlpha)
            {
                currentOverlayAlpha = Math.Min(currentOverlayAlpha + fadeSpeed, desiredOverlayAlpha);
            }
            else
            {
                currentOverlayAlpha = Math.Max(currentOverlayAlpha - fadeSpeed, desiredOverlayAlpha);
            }

            fadeOverlay.BackgroundColor = new PixColor(0, 0, 0, currentOverlayAlpha);

            // The pause button only opens the menu when nothing is paused and no popup is open, so
            // it cannot stack a menu over a dialog.
            if (!Paused && NumPopups == 0 && InputManager.WasPressed("PauseGame"))
            {
                ShowPauseMenu(true);
            }
        }

        public override void Draw()
        {
            base.Draw();
        }

        /// <summary>
        /// Particles are drawn after the base images, so they appear over them.
        /// </summary>
        public override void DrawImages()
        {
            base.DrawImages();
            this.PixelParticleSystem.Draw();
        }

        /// <summary>
        /// Shows Purchase in trial mode and Rate otherwise, darkens the screen to 0.9, resets the
        /// menu stack to the pause menu alone with the first item selected, and pushes the menu as
        /// the active input element. HidePauseMenu must pop that element.
        /// </summary>
        public void ShowPauseMenu(bool playSound)
        {
            purchaseMenuItem.Visible = IsTrialMode;
            rateGameItem.Visible = !IsTrialMode;
            Fade(0.9f, 0.04f);
            pauseMenuStack.Visible = true;
            pauseMenuStack.Clear();
            pauseMenuStack.PushElement(pauseMenu);
            pauseMenu.SelectIndex(0, false);

            if (playSound)
            {
                PlaySound("MenuSelect");
            }

            UserInterface.PushActiveInputElement(pauseMenu);

            UserInterface.NeedLayoutUpdate = true;
            PauseGame();
        }

        /// <summary>
        /// Pops the input element that ShowPauseMenu pushed, fades the overlay back to clear, and
        /// resumes play.
        /// </summary>
        public void HidePauseMenu()
        {
            Fade(0.0f, 0.04f);
            UserInterface.PopActiveInputElement();
            pauseMenuStack.Visible = false;
            ResumeGame();
        }

        /// <summary>
        /// Losing control during play opens the pause menu silently, unless the game is already
        /// paused or a popup is open.
        /// </summary>
        public override void LostControl()
        {
            if (!Paused && NumPopups == 0 && inGame)
            {
                ShowPauseMenu(false);
            }

            base.LostControl();
        }

        /// <summary>
        /// Switches to the InGame state, whose Start rebuilds the world through StartGame. It then
        /// pauses, and the notice's Continue input resumes play.
        /// </summary>
        public void LoadPhoneStore()
        {
            SetGameState("InGame");
            PauseGame();
            this.ShowPopup("Welcome back! The state of the game has\n" +
                "been reset, but you should easily be able\n" +
                "to re-do the puzzles you had previously\n" +
                "solved."
                , new DialogInput { Text = "Continue", ButtonName = "ContinueOrBack", Action = ResumeGame, CloseOnInput = true });
        }

        /// <summary>
        /// Updates the trial-dependent menu items and closes the topmost popup, such as an upsell
        /// left open by its Purchase input. It then opens the stair paths that were blocked and
        /// thanks the player in a popup whose Continue resumes play.
        /// </summary>
        public override void GamePurchased()
        {
            base.GamePurchased();

            purchaseMenuItem.Visible = IsTrialMode;
            rateGameItem.Visible = !IsTrialMode;
            ClosePopup();

            // Before the first start there are no rooms yet; they read IsTrialMode when StartGame builds them.
            if (inGame)
            {
                Kitchen kitchen = GetRoom("Kitchen") as Kitchen;
                // The kitchen stairs' OpenAction is only cleared when Mom is already distracted;
                // otherwise it stays as it is.
                if (kitchen.Mom.Distracted)
                {
                    kitchen.StairsUp.OpenAction = null;
                }

                BackRoomFront backRoomFront = GetRoom("BackRoomFront") as BackRoomFront;
                backRoomFront.StairsDown.OpenAction = null;
            }

            pauseMenu.SelectIndex(0);
            ShowPopup("Thank you for your purchase!\n\n" +
                "Bright Kettle Games is a small, independent\n" +
                "game developer and every purchase is very\n" +
                "much appreciated."
                , new DialogInput { Text = "Continue", ButtonName = "ContinueOrBack", Action = ResumeGame, CloseOnInput = true });
        }

        /// <summary>
        /// Continue closes the popup; Visit Website keeps it open because its CloseOnInput is
        /// false.
        /// </summary>
        private void ShowAbout()
        {
            ShowPopup("Quiet, Please! v1.4\n\n" +
                "http://brightkettlegames.example\n" +
                "Twitter: @BrightKettleGames", 
                new DialogInput { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true },
                new DialogInput { Text = "Visit Website", ButtonName = "VistWebsite", Action = VisitWebsite, CloseOnInput = false }
            );
        }

        /// <summary>
        /// Opens the phone's marketplace review page for this app.
        /// </summary>
        private void RateGame()
        {
            MarketplaceReviewTask review = new MarketplaceReviewTask();
            review.Show();
        }

        /// <summary>
        /// Opens the phone's web browser at a fixed address.
        /// </summary>
        private void VisitWebsite()
        {
            WebBrowserTask web = new WebBrowserTask();
            web.Uri = new System.Uri("http://wp7.brightkettle.example");
            web.Show();
        }

        /// <summary>
        /// Exit Game quits; Rate Game and More Games leave the popup open, and More Games opens the
        /// website.
        /// </summary>
        public void ShowGameOver()
        {
            ShowPopup("That's all Folks!\n\nThanks for playing, and thank you\nfor your purchase!",
                new DialogInput { Text = "Exit Game", ButtonName = "ContinueOrBack", Action = Exit },
                new DialogInput { Text = "Rate Game", ButtonName = "RateGame", Action = RateGame, CloseOnInput = false },
                new DialogInput { Text = "More Games", ButtonName = "MoreGames", Action = VisitWebsite, CloseOnInput = false}
            );
        }

        /// <summary>
        /// Yes, Exit listens to the PurchaseGame name, which is mapped to X.
        /// </summary>
        private void ShowExitConfirmation()
        {
            ShowPopup("Are you sure you want to exit\nthe game?",
                new DialogInput { Text = "No", ButtonName = "ContinueOrBack", CloseOnInput = true },
                new DialogInput { Text = "Yes, Exit", ButtonName = "PurchaseGame", Action = Exit }
                );
        }

        /// <summary>
        /// Counts open popups and moves in step with the popups stack; Update and LostControl read
        /// it to block the pause menu.
        /// </summary>
        private int numPopups = 0;
        public int NumPopups
        {
            get { return numPopups; }
        }

        Stack<UIElement> popups = new Stack<UIElement>();
        /// <summary>
        /// Appends the popup to the root dock, makes it the active input element, and records it,
        /// so that ClosePopup can undo these steps in reverse order.
        /// </summary>
        public void ShowPopup(UIElement popup)
        {
            baseDock.Children.Add(popup);
            UserInterface.PushActiveInputElement(popup);
            UserInterface.NeedLayoutUpdate = true;
            popups.Push(popup);
            numPopups++;
        }

        public void ShowPopup(string text, params DialogInput[] inputs)
        {
            Popup popup = new Popup(text, inputs);
            ShowPopup(popup);
        }

        /// <summary>
        /// Does nothing when no popup is open. Otherwise it pops the active input element and
        /// removes the most recently shown popup, so popups close in last-in, first-out order.
        /// </summary>
        public void ClosePopup()
        {
            if (popups.Count > 0)
            {
                UserInterface.PopActiveInputElement();

                baseDock.Children.Remove(popups.Pop());
                numPopups--;
            }
        }

        /// <summary>
        /// Pauses and appends a fixed trial message to the given text. Not Now resumes play, while
        /// Purchase leaves the popup open for GamePurchased to close.
        /// </summary>
        public void ShowUpsell(string text)
        {
            PauseGame();
            ShowPopup(text + "\nin the trial version!\n\n" +
                "Purchase the full game to explore\n" +
                "the whole house.",
                new DialogInput { Text = "Not Now", ButtonName = "ContinueOrBack", Action = ResumeGame, CloseOnInput = true },
                new DialogInput { Text = "Purchase", ButtonName = "PurchaseGame", Action = PurchaseGame, CloseOnInput = false });
        }

        public void ShowUpstairsUpsell()
        {
            ShowUpsell("Uh oh - you can't go upstairs");
        }

        public void ShowDownstairsUpsell()
        {
            ShowUpsell("Uh oh - you can't go downstairs");
        }
    }
}
