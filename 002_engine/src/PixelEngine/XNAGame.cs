using System;
#if !DESKTOP
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endif
using System.IO;
using System.Text;

namespace PixelEngine
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class XNAGame : Game
    {
        protected PixGame pixGame;
        GraphicsDeviceManager graphics;
        bool fullscreen = false;
        GraphicsDevice graphicsDevice;
        SpriteBatch spriteBatch;
        Matrix spriteTransform;
        float spriteScale;
        int screenHeight;
        int screenWidth;
        RasterizerState scissorState;
        public ContentManager ActiveContentManager { get; set; }
        public BasicEffect ModelEffect { get; private set; }
        Exception caughtException;
        StringBuilder exceptionText;
        Matrix cameraTransform = Matrix.Identity;
        SamplerState samplerState = SamplerState.PointWrap;
        public bool UseGamerServices { get; set; } = true;
        bool pausedByGuide = false;
        bool trialMode = true;
#if DEBUG
        float frameRate = 1.0f / 60;
#else
        float frameRate = 1.0f / 60;
#endif
        public int ScreenHeight
        {
            get
            {
                return screenHeight;
            }
        }
        public int ScreenWidth
        {
            get
            {
                return screenWidth;
            }
        }
        public GraphicsDeviceManager Graphics
        {
            get
            {
                return graphics;
            }
        }
        public SpriteBatch SpriteBatch
        {
            get
            {
                return spriteBatch;
            }
        }
        public Matrix CameraTransform
        {
            get
            {
                return cameraTransform;
            }
            set
            {
                cameraTransform = value;
            }
        }
        public SamplerState SamplerState
        {
            get
            {
                return samplerState;
            }
            set
            {
                samplerState = value;
            }
        }
        public float MasterVolume
        {
            get
            {
                return SoundEffect.MasterVolume;
            }
            set
            {
                SoundEffect.MasterVolume = value;
            }
        }
        public bool IsTrialMode
        {
            get
            {
                return trialMode;
            }
        }
        public bool CatchExceptions { get; set; } = false;
        public XNAGame()
        {
        }
        public XNAGame(PixGame pixGame, int screenWidth, int screenHeight, bool fullscreen)
        {
            this.pixGame = pixGame;
            this.fullscreen = fullscreen;

            graphics = new GraphicsDeviceManager(this);
            graphics.IsFullScreen = fullscreen;

            pixGame.SetGameHost(this);
            pixGame.ResizeScreen(screenWidth, screenHeight);

            graphics.SynchronizeWithVerticalRetrace = true;
            Content.RootDirectory = "Content";
            ActiveContentManager = Content;
            this.IsFixedTimeStep = false;
            if (Microsoft.Devices.Environment.DeviceType == Microsoft.Devices.DeviceType.Device)
            {
                this.IsFixedTimeStep = true;
                this.TargetElapsedTime = TimeSpan.FromSeconds(1.0 / 30);
            }
            if (UseGamerServices)
            {
                Guide.SimulateTrialMode = false;
            }
            pixGame.Initialize();

            scissorState = new RasterizerState()
            {
                ScissorTestEnable = true,
                CullMode = CullMode.None
            };
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            base.LoadContent();

            ModelEffect = new BasicEffect(GraphicsDevice);
            ModelEffect.TextureEnabled = true;

            if (UseGamerServices && Guide.IsVisible)
            {
                pausedByGuide = true;
                pixGame.PauseGame();
            }

            graphicsDevice = graphics.GraphicsDevice;
            spriteBatch = new SpriteBatch(graphicsDevice);

            pixGame.LoadContent();
        }

        public void AddComponent(GameComponent component)
        {
            Components.Add(component);
        }

        /// <summary>
        /// This is called when the game becomes the active window on a Windows Phone  
        /// </summary>
        protected override void OnActivated(Object sender, EventArgs args)
        {
            base.OnActivated(sender, args);
            trialMode = Guide.IsTrialMode;
        }

        public void ResizeScreen(int newWidth, int newHeight)
        {
            screenWidth = newWidth;
            screenHeight = newHeight;
            spriteScale = (float)screenWidth / pixGame.ScreenWidth;
            spriteTransform =
                Matrix.CreateScale(spriteScale, spriteScale, 1) *
                Matrix.CreateTranslation(0, (screenHeight - pixGame.ScreenHeight * spriteScale) / 2, 0);
        }

        internal void UpdateSignedInGamer(PlayerIndex playerIndex)
        {
            pixGame.UserSignedIn();
        }

        public void PurchaseGame()
        {
            Guide.ShowMarketplace(PlayerIndex.One);
        }

        protected override void OnExiting(Object sender, ExitingEventArgs args)
        {
            base.OnExiting(sender, args);

            pixGame.Exiting();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (caughtException != null)
            {
                return;
            }

            if (CatchExceptions)
            {
                try
                {
                    UpdateActual(gameTime);
                }
                catch (Exception e)
                {
                    caughtException = e;
                    exceptionText = new StringBuilder(e.ToString());
                }
            }
            else
            {
                UpdateActual(gameTime);
            }
        }

        private void UpdateActual(GameTime gameTime)
        {
            if (UseGamerServices && !pausedByGuide && Guide.IsVisible)
            {
                pausedByGuide = true;
                pixGame.LostControl();
            }
            else if (UseGamerServices && pausedByGuide && !Guide.IsVisible)
            {
                pausedByGuide = false;
                pixGame.RegainedControl();
            }

            float secondsElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            pixGame.Update(secondsElapsed);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            base.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            base.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            base.GraphicsDevice.BlendState = BlendState.Opaque;

            if (caughtException != null)
            {
                Components.Clear();
                ClearScreen(PixColor.Blue);
                BeginDrawImages(false);
                pixGame.DrawTextAbsolute(exceptionText, pixGame.DefaultFont, screenWidth * 0.1f, screenHeight * 0.1f, 0.0f, PixColor.White, 1.0f);
                EndDrawImages();
            }
            else
            {
                if (CatchExceptions)
                {
                    try
                    {
                        pixGame.Draw();
                    }
                    catch (Exception e)
                    {
                        caughtException = e;
                        exceptionText = new StringBuilder(e.ToString());
                    }
                }
                else
                {
                    pixGame.Draw();
                }
            }

            base.Draw(gameTime);
        }

        public Stream OpenContentStream(string contentPath)
        {
            return TitleContainer.OpenStream(Path.Combine(ActiveContentManager.RootDirectory, contentPath));
        }

        //
        // Content
        //

        public PixImage LoadImage(string name, string imagePath)
        {
            using (Stream stream = OpenContentStream(imagePath + ".png"))
            {
                return new PixImage(Texture2D.FromStream(GraphicsDevice, stream));
            }
        }

        public PixSound LoadSound(string name, string soundPath)
        {
            using (Stream stream = OpenContentStream(soundPath + ".wav"))
            {
                return new PixSound(name, SoundEffect.FromStream(stream));
            }
        }

        public PixMusic LoadMusic(string name, string musicPath)
        {
            string songPath = Path.Combine(AppContext.BaseDirectory, ActiveContentManager.RootDirectory, musicPath + ".ogg");
            return new PixMusic(name, Song.FromUri(name, new Uri(songPath.Replace('\\', '/'))));
        }

        public PixFont LoadFont(string name, string fontPath)
        {
            return new PixFont(LoadImage(name, fontPath));
        }

        //
        // Drawing
        //

        public void ClearScreen(PixColor color)
        {
            graphicsDevice.Clear(color.ToXNAColor());
        }

        public void ClearDepth()
        {
            graphicsDevice.Clear(ClearOptions.DepthBuffer, Microsoft.Xna.Framework.Color.White, 1, 0);
        }

        public void BeginDrawImages(bool depthEnabled)
        {
            if (depthEnabled)
            {
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, samplerState, DepthStencilState.Default, scissorState, null, cameraTransform * spriteTransform);
            }
            else
            {
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, samplerState, DepthStencilState.Default, scissorState, null, cameraTransform * spriteTransform);
            }
        }

        public void BeginDrawImages(SpriteSortMode spriteSortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState)
        {
            spriteBatch.Begin(spriteSortMode, blendState, samplerState, depthStencilState, scissorState, null, cameraTransform * spriteTransform);
        }

        public void DrawImage(PixImage image, float x, float y, float depth, PixColor color)
        {
            spriteBatch.Draw(
                image.Texture,
                new Vector2(x, y),
                null,
                color.ToXNAColor(),
                0,
                Vector2.Zero,
                1.0f,
                SpriteEffects.None,
                depth);
        }

        public void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float scale)
        {
            spriteBatch.Draw(
                image.Texture,
                new Vector2(x, y),
                null,
                color.ToXNAColor(),
                0,
                Vector2.Zero,
                scale,
                SpriteEffects.None,
                depth);
        }

        public void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float rotation, Vector2 origin, float scale)
        {
            spriteBatch.Draw(
                image.Texture,
                new Vector2(x, y),
                null,
                color.ToXNAColor(),
                MathHelper.PiOver2 - rotation,
                origin,
                scale,
                SpriteEffects.None,
                depth);
        }

        public void DrawImage(PixImage image, float depth, ref Rectangle destRect, PixColor color)
        {
            spriteBatch.Draw(
                image.Texture,
                destRect,
                null,
                color.ToXNAColor(),
                0,
                Vector2.Zero,
                SpriteEffects.None,
                depth);
        }

        public void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color)
        {
            spriteBatch.Draw(
                image.Texture,
                destRect,
                srcRect,
                color.ToXNAColor(),
                0,
                Vector2.Zero,
                SpriteEffects.None,
                depth);
        }

        public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color)
        {
            spriteBatch.Draw(
                image.Texture,
                new Vector2(x, y),
                srcRect,
                color.ToXNAColor(),
                0,
                Vector2.Zero,
                1.0f,
                SpriteEffects.None,
                depth);
        }

        /// <summary>
        /// Wrap around modulo, rather than with negative remainder.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="m"></param>
        /// <returns></returns>
        int mod(int x, int m)
        {
            return (x % m + m) % m;
        }

        public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale)
        {
            spriteBatch.Draw(
                image.Texture,
                new Vector2(x, y),
                srcRect,
                color.ToXNAColor(),
                0,
                Vector2.Zero,
                scale,
                SpriteEffects.None,
                depth);
        }

        public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float rotation, Vector2 origin, float scale)
        {
            spriteBatch.Draw(
                image.Texture,
                new Vector2(x, y),
                srcRect,
                color.ToXNAColor(),
                MathHelper.PiOver2 - rotation,
                origin,
                scale,
                SpriteEffects.None,
                depth);
        }

        public void EndDrawImages()
        {
            spriteBatch.End();
        }
    }
}
