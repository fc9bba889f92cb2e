using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Phone.Tasks;

namespace PixelEngine
{
    //Primary engine class; a subclass of this class must be instanctiated and attached to XNAGame.
    public class PixGameBase
    {
        //The random number generator to be used in the game.
        public static PixRandom Random;

        //The InputManager lets us poll the state of the multi-touch screen easily.
        public static PixInputManager InputManager;

        //Some local cached variables, if relevant.  Of particular importance is the
        //width and height of the game screen.
        protected int screenWidth;
        protected int screenHeight;

        //Some references back into XNA components so we can work inside our derived game.
        protected XNAGame gameHost;

        //The default system font, if one exists.
        protected PixFont defaultFont;

        //The amount of time elapsed since the last update.
        protected float secondsElapsed;

        //Whether or not the game is paused.
        protected bool paused;

        //An image that is a single white pixel.  Commonly used for rectangle drawing.
        protected PixImage singleWhitePixelImage;

        //The user interface singleton class, contains generic UI elements.
        protected PixUI userInterface;

        //The current game state, as well as a transition game state if applicable.
        protected PixGameState currentGameState;
        protected PixGameState transitionGameState;
        protected string currentGameStateName;

        private string defaultImagePath;
        public string DefaultImagePath
        {
            get
            {
                return defaultImagePath;
            }
            set
            {
                defaultImagePath = value;
            }
        }

        private string defaultSoundPath;
        public string DefaultSoundPath
        {
            get
            {
                return defaultSoundPath;
            }
            set
            {
                defaultSoundPath = value;
            }
        }

        private string defaultMusicPath;
        public string DefaultMusicPath
        {
            get
            {
                return defaultMusicPath;
            }
            set
            {
                defaultMusicPath = value;
            }
        }

        private string defaultFontPath;
        public string DefaultFontPath
        {
            get
            {
                return defaultFontPath;
            }
            set
            {
                defaultFontPath = value;
            }
        }

        //Publicly accessible handle to our showcasing class.
        public XNAGame GameHost
        {
            get
            {
                return gameHost;
            }
        }

        public bool IsTrialMode
        {
            get
            {
                return gameHost.IsTrialMode;
            }
        }

        //The time requested between updates, in milliseconds.
        protected float msPerFrame;

        public float MsPerFrame
        {
            get
            {
                return msPerFrame;
            }
            set
            {
                msPerFrame = value;
            }
        }

        //The width of the screen.
        public int ScreenWidth
        {
            get
            {
                return screenWidth;
            }
        }

        //The height of the screen.
        public int ScreenHeight
        {
            get
            {
                return screenHeight;
            }
        }

        //The UI is needed in order to draw UI elements properly.
        public PixUI UserInterface
        {
            get
            {
                return userInterface;
            }
        }

        //The default font that we should use for the game.
        public PixFont DefaultFont
        {
            get
            {
                return defaultFont;
            }
            set
            {
                defaultFont = value;
            }
        }

        //The title safe area, used for fullscreen drawing that needs to not be cut off
        //by the television overscan or for title/credits scrolling.
        public Microsoft.Xna.Framework.Rectangle TitleSafeArea
        {
            get
            {
                 return gameHost.Graphics.GraphicsDevice.Viewport.TitleSafeArea;
            }
        }

        //The color we clear the backbuffer to at the start of every draw.
        protected PixColor backgroundColor = PixColor.Black;
        public PixColor BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
            }
        }

        //A single white pixel image.  Useful for drawing things that are otherwise not
        //related to an image, such as colored rectangles.
        public PixImage SingleWhitePixelImage
        {
            get
            {
                return singleWhitePixelImage;
            }
            set
            {
                singleWhitePixelImage = value;
            }
        }

        //This is how much time has elapsed, in seconds, between the previous and
        //current frame updates.  It is useful in order to allow for frame-rate-independent
        //movement of objects on screen.
        public float SecondsElapsed
        {
            get
            {
                return secondsElapsed;
            }
        }

        //Whether or not the game is currently paused.
        public bool Paused
        {
            get
            {
                return paused;
            }
        }

        //Whether or not the game should rumble the system whenever a user touches the screen.
        public bool RumbleEnabled
        {
            get
            {
                // Needs Initialize first, because that is where the static InputManager is
                // created.
                return InputManager.RumbleEnabled;
            }
            set
            {
                InputManager.RumbleEnabled = value;
            }
        }

        //This variable represents the 'maximum' sound volume for the game, which is passed into
        //XNA and the underlying operating system.  All sound volume numbers are relative from thus,
        //so a value of 0.5f will make the game sound exactly half as loud as it normally would.
        public float MasterVolume
        {
            get
            {
                return gameHost.MasterVolume;
            }
            set
            {
                gameHost.MasterVolume = value;
            }
        }

        //This variable represents the 'maximum' music volume, which is passed into the underlying
        //MediaPlayer.  Individual sounds are controlled by the MasterVolume.
        protected float musicVolume = 0.7f;
        public float MusicVolume
        {
            get
            {
                return musicVolume;
            }
            set
            {
                musicVolume = value;
                // The 0.7 default is not sent to MediaPlayer until this setter runs.
                MediaPlayer.Volume = musicVolume;
            }
        }

        //The developer can set this to let background music play even when the game does not
        //have control of the media player.  It should only be used for testing.
        protected bool musicOverrideEnabled = false;
        public bool MusicOverrideEnabled
        {
            get
            {
                return musicOverrideEnabled;
            }
            set
            {
                musicOverrideEnabled = value;
            }
        }

        //Whether or not we should play the background music.
        protected bool musicEnabled = true;
        public bool MusicEnabled
        {
            get
            {
                return musicEnabled;
            }
            set
            {
                musicEnabled = value;
            }
        }

        //The name of the current game state.
        public string CurrentGameState
        {
            get
            {
                return currentGameStateName;
            }
        }

        //Dictionaries in order to cache loaded game content.
        protected Dictionary<string, PixImage> images = new Dictionary<string, PixImage>();
        protected Dictionary<string, PixSound> sounds = new Dictionary<string, PixSound>();
        protected Dictionary<string, PixMusic> music = new Dictionary<string, PixMusic>();
        protected Dictionary<string, PixFont> fonts = new Dictionary<string, PixFont>();

        //Whether or not the game was already paused when we lost control.
        private bool wasAlreadyPaused = false;

        //Private variables for game states.
        protected Dictionary<string, PixGameState> gameStates = new Dictionary<string, PixGameState>();
        protected Stack<string> gameStateStack = new Stack<string>();

        //Whether or not the game was in trial mode when we lost control.
        private bool wasTrialMode = false;

        //The background music for the game.
        protected PixSoundInstance backgroundMusic = null;

        //Whether we can save or not (have we resolved storage or not).
        public bool StorageIsAvailable
        {
            get
            {
                // Needs InitializeStorageManager first. Until then storageManager is null and this
                // throws.
                return storageManager.IsAvailable;
            }
        }

        public bool StorageIsResolved
        {
            get
            {
                return storageManager.IsResolved;
            }
        }

        //The storage manager, which handles our save files.
        protected StorageManager storageManager;

        //The basic PixGameBase constructor, which takes in the width and height of the
        //game screen.
        public PixGameBase(int screenWidth, int screenHeight)
        {
            this.screenWidth = screenWidth;
            this.screenHeight = screenHeight;
            BackgroundColor = PixColor.Black;
            // Random is static, so each new game replaces the generator shared by all code.
            Random = new PixRandom();
            // 1000 / 30f is float division, about 33.33 ms or 30 updates per second. 1000 / 30
            // would give the integer 33.
            msPerFrame = 1000 / 30f;
        }

        public void SetGameHost(XNAGame gameHost)
        {
            // gameHost must be set before Initialize, since MasterVolume writes through it, and
            // before any loading, drawing or Run.
            this.gameHost = gameHost;
        }

        //Initializes everything we need in order to run our game.  In most cases it
        //is necessary to call this method, and to do so after instantiating the
        //derived PixGameBase.
        public virtual void Initialize()
        {
            //Create the input manager singleton.
            InputManager = new PixInputManager();

            //Create the user interface singleton.
            userInterface = new PixUI(0, 0, screenWidth, screenHeight);

            //Initialize our default sound volume.
            MasterVolume = 0.7f; //Volume is relative.
        }

        //Loads content, such as images or sounds, which are needed by the game.  This
        //must be called if initialization is performed, but it can occur during or
        //after Initialize is called.  This must occur prior to Update or Draw.
        public virtual void LoadContent()
        {
            //Create a single white pixel image.
            singleWhitePixelImage = PixImageGen.CreateSinglePixelImage(PixColor.White);
        }

        //Initialize the storage manager, which should only be done once at startup.
        public void InitializeStorageManager()
        {
            // Update skips storage while this is unset, but every save file method needs it.
            storageManager = new StorageManager();
        }

        //Resizes the screen based on the new resultant width or height.
        public virtual void ResizeScreen(int newWidth, int newHeight)
        {
            screenWidth = newWidth;
            screenHeight = newHeight;
            // The UI exists only after Initialize, so a resize before that skips it. GameHost must
            // already be set.
            if (UserInterface != null)
            {
                UserInterface.Width = newWidth;
                UserInterface.Height = newHeight;
                UserInterface.NeedLayoutUpdate = true;
            }
            GameHost.ResizeScreen(newWidth,newHeight);
        }

        //Runs the game.
        public virtual void Run()
        {
            //Run the game.
            gameHost.Run();
        }

        //Pauses the game, which would stop sound and prevent updating the game state.
        public void PauseGame()
        {
            paused = true;
        }

        //Resumes the game, starting it back to normal.
        public void ResumeGame()
        {
            paused = false;
            // Presses made while paused are cleared, so they do not act on the first resumed
            // update.
            InputManager.ClearPressed();
        }

        //Adds a PixGameState, typically derived, to the engine.
        public void AddGameState(string name, PixGameState gameState)
        {
            // A state added under an existing name replaces it. The name is stored on the state so
            // SetGameState can record it.
            gameState.Name = name;
            gameStates[name] = gameState;
        }

        //Gets the game state, typically in a derived form.  This is used in a few cases when game
        //logic requires access to PixGameState derived members.
        public PixGameState GetGameState(string name)
        {
            return gameStates[name];
        }

        //Sets the current game state, by name.
        //
        //This function is a convenience wrapper around the fully detailed SetGameState with
        //additional options, namely stopping the previous game state and starting the new game
        //state.
        public void SetGameState(string name)
        {
            SetGameState(name, true, true);
        }

        //Sets the current game state, by name, but allows configuring whether or not we should
        //shutdown the current game state and start the new one.
        public void SetGameState(string name, bool stopPrevious, bool startNew)
        {
            SetGameState(gameStates[name],stopPrevious,startNew);
        }

        /*
         * Sets the current game state.  These are the options that we can use in the parameters:
         * 
         * * Stop Previous: If this is true, the previous game state is stopped, either immediately or, when the new
         *                  state has a transition time, after it has finished transitioning out.
         * 
         * * Start New: If this is true, the new game state is started.
         */
        public void SetGameState(PixGameState state, bool stopPrevious, bool startNew)
        {
            //Remember the name of the new game state.
            currentGameStateName = state.Name;

            //We can handle this two ways: either immediately shutting down or transitioning slowly.
            if (currentGameState != null && stopPrevious)
            {
                // The new state's TransitionSeconds decides what happens to the old one. Zero
                // stops it now. Otherwise it transitions out, and Update stops it once
                // UpdateTransitionInternal reports it finished. With stopPrevious false the old
                // state is left as it is.
                if (state.TransitionSeconds == 0)
                {
                    currentGameState.Stop();
                }
                else
                {
                    currentGameState.BeginTransition();
                    // Only one state can transition out at a time, so one still transitioning is
                    // stopped at once.
                    if (transitionGameState != null) transitionGameState.Stop();
                    transitionGameState = currentGameState;
                }
            }

            //Set the new game state.
            currentGameState = state;
            // A state becoming current is never marked suspended. Suspended only records whether a
            // pushed state was kept alive.
            currentGameState.Suspended = false; //This is no longer a suspended state.
            if (startNew) currentGameState.Start();
        }

        //Pushes a game state onto the top.  This will suspend the previous game state.
        public void PushGameState(string name)
        {
            PushGameState(name, true, null);
        }
        public void PushGameState(string name, bool stopPrevious)
        {
            PushGameState(name, stopPrevious, null);
        }
        public void PushGameState(string name, bool stopPrevious, Action resumeAction)
        {
            if (currentGameState != null)
            {
                //We are suspending our game state.
                currentGameState.Suspended = !stopPrevious;
                // A state kept alive is marked Suspended, so PopGameState will not Start it again.
                // The resume action is stored on the state being left and runs when it is popped
                // back to.
                currentGameState.ResumeAction = resumeAction;

                //Push the state we're transitioning past.
                gameStateStack.Push(currentGameStateName);
            }
            
            //Cause the transition right away.
            SetGameState(name,stopPrevious,true);
        }

        //Pops the game state from the top of our stack, effectively returning us to the previous game state.
        public void PopGameState()
        {
            // With an empty stack nothing happens. The resume action runs before the switch, so
            // before the top state is stopped and before a stopped state is restarted. Only a
            // state that was stopped when pushed gets Start again.
            if (gameStateStack.Count > 0)
            {
                //Pop the state.
                PixGameState newState = gameStates[gameStateStack.Pop()];

                //Call any resume code.
                if (newState.ResumeAction != null) newState.ResumeAction();

                //Go back to the state.
                SetGameState(newState, true, !newState.Suspended);
            }
        }

        //Deserializes an object from XML.
        public object DeserializeXml(string xmlPath, Type objectType)
        {
            XmlSerializer serializer = new XmlSerializer(objectType);
            object o;

            // The content stream is disposed even when deserialization throws. XmlSerializer
            // errors reach the caller.
            using (Stream xmlStream = gameHost.OpenContentStream(xmlPath))
            {
                o = serializer.Deserialize(xmlStream);
            }
            
            return o;
        }

        //Reads all content from a given text file.
        public string ReadText(string textPath)
        {
            // Disposing the StreamReader also closes the content stream.
            using (StreamReader sr = new StreamReader(gameHost.OpenContentStream(textPath)))
            {
                return sr.ReadToEnd();
            }
        }

        //Loads entries from an image manifest into the game with default paths and
        //their original sizes.
        public void LoadImageManifest(ImageManifest manifest)
        {
            LoadImageManifest(manifest, null);
        }

        //Loads entries from an image manifest into the game with default paths and
        //their original sizes, with a global name prefix.
        public void LoadImageManifest(ImageManifest manifest, string namePrefix)
        {
            foreach (ImageManifestEntry e in manifest.Entries)
            {
                // The prefix applies only to the cache name, while the file path uses the bare
                // ImageName. A null prefix adds nothing.
                PixImage img = AddImage(namePrefix + e.ImageName, Path.Combine(this.DefaultImagePath, e.ImageName));
                // The image then reports the manifest's used size rather than the size it loaded
                // with.
                img.Width = e.UsedWidth;
                img.Height = e.UsedHeight;
            }
        }

        //Load an image from a given path, and store it in the images dictionary.
        public PixImage AddImage(string imageName)
        {
            return AddImage(imageName, Path.Combine(this.DefaultImagePath, imageName));
        }
        public PixImage AddImage(string imageName, string imagePath)
        {
            PixImage img = gameHost.LoadImage(imageName, imagePath);
            // Loading under a cached name replaces the earlier entry.
            images[imageName] = img;
            return img;
        }

        //Gets an image.
        public PixImage GetImage(string imageName)
        {
            return images[imageName];
        }

        //Loads a sound from the given path and stores it in the sounds dictionary.
        public PixSound AddSound(string soundName)
        {
            return AddSound(soundName, Path.Combine(DefaultSoundPath,soundName));
        }
        public PixSound AddSound(string soundName, string soundPath)
        {
            PixSound sound = gameHost.LoadSound(soundName, soundPath);
            sounds[soundName] = sound;
            return sound;
        }
        public PixSound AddSound(string soundName, string soundPath, int maxInstances)
        {
            PixSound sound = AddSound(soundName,soundPath);
            // The instance limit is applied after loading, on the cached sound.
            sound.MaxInstances = maxInstances;
            return sound;
        }

        //Plays a sound with a given sound name.
        public void PlaySound(string soundName)
        {
            sounds[soundName].Play();
        }

        public void PlaySound(string soundName, float volume)
        {
            // A volume of zero or below plays nothing.
            if (volume > 0)
            {
                sounds[soundName].Play(volume);
            }
        }

        //Starts a sound, which creates an instance.  This instance may then be stopped, if
        //it is set to loop, using the instance's Stop method.
        public PixSoundInstance StartSound(string soundName, bool loop)
        {
            // The caller owns the instance, and a looping one plays until its Stop is called.
            PixSoundInstance instance = sounds[soundName].CreateInstance();
            instance.Play(loop);
            return instance;
        }

        //Loads a piece of background music.
        public PixMusic AddMusic(string musicName)
        {
            return AddMusic(musicName, Path.Combine(DefaultMusicPath, musicName));
        }
        public PixMusic AddMusic(string musicName, string musicPath)
        {
            music[musicName] = gameHost.LoadMusic(musicName, musicPath);
            return music[musicName];
        }

        //Plays background music, with the given name.
        public bool PlayBackgroundMusic(string musicName)
        {
            if (!MusicEnabled)
            {
                return false;
            }

            // The previous track is stopped before the control check, so it ends even when the new
            // one cannot start. Returns false when music is disabled, or when the game lacks
            // control of the media player and the override is off.
            StopBackgroundMusic();
            if (!MediaPlayer.GameHasControl && !musicOverrideEnabled) return false;
            MediaPlayer.Play(music[musicName].Music);
            MediaPlayer.IsRepeating = true;
            return true;
        }

        //Stops background music if it is playing.
        public void StopBackgroundMusic()
        {
            // MediaPlayer is stopped only when the game has control or the override is on, so
            // music started outside the game keeps playing.
            if (MediaPlayer.GameHasControl || musicOverrideEnabled)
            {
                MediaPlayer.Stop();
            }
        }

        //Loads a font from the given path and stores it in the fonts dictionary.
        public PixFont AddFont(string fontName)
        {
            return AddFont(fontName, Path.Combine(DefaultFontPath, fontName));
        }
        public PixFont AddFont(string fontName, string fontPath)
        {
            PixFont font = gameHost.LoadFont(fontName, fontPath);
            fonts[fontName] = font;
            return font;
        }

        //Gets the font.
        public PixFont GetFont(string fontName)
        {
            return fonts[fontName];
        }

        //Exits the application.
        public void Exit()
        {
            gameHost.Exit();
        }

        //Exiting is invoked when the game is about to exit.  This acts as a 'pre-exit' call
        //for the developer to know that things are finalizing.
        public virtual void Exiting()
        {
        }

        //UserSignedIn is called when the user has signed in.
        public virtual void UserSignedIn()
        {
        }

        //UserSignedOut is called when the user has signed out.
        public virtual void UserSignedOut()
        {
        }

        //LostControl is called when the user has left the app.  This is a hook for pausing
        //and saving state.
        public virtual void LostControl()
        {
            //We want to restore paused state to ensure that we don't pause the game later.
            wasAlreadyPaused = paused;

            //Pause the game regardless.
            PauseGame();
            
            //Keep track of the previous trial mode.
            wasTrialMode = IsTrialMode;
        }

        //RegainedControl is called when the user has returned to our app.  This is a hook for
        //resuming the game.
        public virtual void RegainedControl()
        {
            //If the game purchased flag changed, call our virtual method.
            if (wasTrialMode && !IsTrialMode)
            {
                // GamePurchased fires only on a change from trial to full across a loss of
                // control. wasTrialMode is then refreshed for the next one.
                GamePurchased();
            }
            wasTrialMode = IsTrialMode;

            //If we weren't already paused, go ahead and resume.
            if (!wasAlreadyPaused)
            {
                // The game resumes only if it was not paused before control was lost, so an
                // earlier pause survives.
                ResumeGame();
            }
        }

        //Occurs when the game was purchased during the application lifetime.
        public virtual void GamePurchased()
        {
            //Default behavior is to do nothing.
        }

        //Attempts to purchase the game in the Marketplace.
        public virtual void PurchaseGame()
        {
            gameHost.PurchaseGame();
        }

        //Updates the game state for the current frame.  After calling this once, it is
        //necessary to call Draw to update the graphics buffers and on-screen display.
        public virtual void Update(float secondsElapsed)
        {
            // Order matters: storage, input, UI, the outgoing transition state, then the current
            // state, so states see this frame's input. Storage is optional and is skipped until
            // initialized.
            if (storageManager != null) storageManager.Update(secondsElapsed);

            //Poll the input manager for GUI messages.
            InputManager.Update(secondsElapsed);

            //Give the user interface the latest device information.
            InputManager.UpdateUserInterface(userInterface);

            //Update the user interface.
            userInterface.Update(secondsElapsed);

            //Update our transition game state (if set).
            if (transitionGameState != null)
            {
                // UpdateTransitionInternal returns false when the outgoing state has finished, and
                // it is then stopped and dropped.
                if (!transitionGameState.UpdateTransitionInternal(secondsElapsed))
                {
                    transitionGameState.Stop();
                    transitionGameState = null;
                }
            }

            //Update the current seconds elapsed.
            this.secondsElapsed = secondsElapsed;

            //Update the game state.
            if (currentGameState != null && (!paused || currentGameState.UpdateWhenPaused))
            {
                // While paused, the current state updates only if UpdateWhenPaused is set.
                // SecondsElapsed is assigned after the UI and transition updates, so they read the
                // previous frame's value.
                currentGameState.Update(secondsElapsed);
            }
        }

        //Clears the screen to a specific color.
        public void ClearScreen(PixColor color)
        {
            gameHost.ClearScreen(color);
        }

        //Clears the depth buffer (to draw again over previous depths).
        public void ClearDepth()
        {
            gameHost.ClearDepth();
        }

        //Draws an image directly to the screen.  This method only works if
        //the rectangle does not need to be rotated or flipped.
        public void DrawImageAbsolute(PixImage image, float depth, ref Rectangle destRect, PixColor color)
        {
            gameHost.DrawImage(image, depth, ref destRect, color);
        }

        //Draws an image fully specified directly to the screen.
        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, PixColor color)
        {
            gameHost.DrawImage(image, x, y, depth, color);
        }
        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, PixColor color, float scale)
        {
            gameHost.DrawImage(image, x, y, depth, color, scale);
        }
        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, PixColor color, float rotation, Vector2 origin, float scale)
        {
            gameHost.DrawImage(image, x, y, depth, color, rotation, origin, scale);
        }
        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color)
        {
            gameHost.DrawImage(image, x, y, depth, ref srcRect, color);
        }
        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale)
        {
            gameHost.DrawImage(image, x, y, depth, ref srcRect, color, scale);
        }
        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float rotation, Vector2 origin, float scale)
        {
            gameHost.DrawImage(image, x, y, depth, ref srcRect, color, rotation, origin, scale);
        }
        public void DrawImageAbsolute(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color)
        {
            gameHost.DrawImage(image, depth, ref srcRect, ref destRect, color);
        }

        //Draws text onto the screen absolutely.
        public void DrawTextAbsolute(StringBuilder text, PixFont font, float x, float y, float depth, PixColor color, float scale)
        {
            // Coordinates are truncated to whole pixels and are not offset by the camera.
            font.DrawString(text, (int)x, (int)y, depth, color, scale);
        }

        //Allows access to our save files.
        public Stream OpenSaveFile(string filename, bool readOnly, bool truncate)
        {
            // Goes through the storage manager, which must be initialized first.
            return storageManager.OpenSaveFile(filename, readOnly, truncate);
        }

        //Whether a save file currently exists.
        public bool SaveFileExists(string filename)
        {
            return storageManager.FileExists(filename);
        } 

        //Deletes a game file.
        public void DeleteSaveFile(string filename)
        {
            storageManager.DeleteFile(filename);
        }

        //Reads save data from an XML save file.
        public object ReadSaveData(string filename, Type objectType)
        {
            XmlSerializer serializer = new XmlSerializer(objectType);
            // Opened read-only without truncation. The stream is disposed even if deserialization
            // throws.
            using (Stream fileStream = OpenSaveFile(filename, true, false))
            {
                return serializer.Deserialize(fileStream);
            }
        }

        //Writes save data to an XML save file.
        public void WriteSaveData(string filename, object obj)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            // Opened for writing with truncation and serialized by the object's runtime type, so
            // ReadSaveData must be given that same type.
            using (Stream fileStream = OpenSaveFile(filename, false, true))
            {
                serializer.Serialize(fileStream, obj);
            }
        }
    }
}
