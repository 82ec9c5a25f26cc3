/*
 * Game1 runs the game as a chain of screens (title, main menu, gameplay), and both Update and Draw
 * pick the active screen by checking which reference is non-null, in the order
 * m_ScrollLayersManager, m_MainMenu, m_GameTitle. The title hands over to the menu when its Update
 * returns 1, and the menu starts a game on 1. During play, the integer returned by the HUD's
 * Render call chooses between returning to the menu, the next level, or a restart. InitLevel
 * rebuilds every per-level manager from scratch, so each level starts from new objects. The two
 * small classes at the end are plain data holders for on-screen buttons and floating enemy scores.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
 
namespace Damaged
{
    /// <summary>
    /// Holds all the game variables that need to be loaded from to Content files.
    /// </summary>
    /// sample
    /// 
    /// float screenX = relativeX(textureX);
    /// float screenY = relativeY(textureY);
    /// float relativeScaleX = relativeX(scaleX);
    /// float relativeScaleY = relativeY(scaleY);
    /// 
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public SpriteFont m_FontMainMenu;
        public SpriteFont m_FontGeneralText;
        public MainPlayerEntity m_Robot;
        /// <summary>
        /// A non-null m_ScrollLayersManager is what marks gameplay as active in Update and Draw;
        /// setting it to null hands control back to the menu branch.
        /// </summary>
        public ScrollLayersManager m_ScrollLayersManager;
        public GameTitle m_GameTitle;
        public MainMenu m_MainMenu;
        public HudManager m_HudManager;
        public EnemyManager m_EnemyManager;
        public ExplosionManager m_ExplosionManager;
        public SoundManager m_SoundManager;
        /// <summary>
        /// Polled only while m_bUpdatingSequenceManager is true.
        /// </summary>
        public SequenceManager m_SequenceManager;
        public EnemyShotsManager m_EnemyShotsManager;
        public PoweUpManager m_PowerUpManager;
        public WeatherManager m_WeatherManager;
        public SpriteManager m_SpriteManager;

        public Texture2D m_TextureMainMenu;
        public Texture2D m_TextureEffects;
        public Texture2D m_TextureEnemies1;
        public Texture2D m_TextureWalker;

        /// <summary>
        /// Added to Components in Initialize, so base.Update and base.Draw drive it alongside the
        /// game.
        /// </summary>
        public BackgroundMusicManager m_BackgroundMusicManager;
        public Song m_MenuMusic;
        public Song m_GameplayMusic;

        /// <summary>
        /// Created in the constructor, so it already exists when Initialize writes the screen sizes
        /// into it.
        /// </summary>
        public GameStats m_GameStats;
        public SpriteBatch m_SpriteBatch = null;

        /// <summary>
        /// Static, so code without a Game1 reference can reach the device manager; assigned once in
        /// the constructor.
        /// </summary>
        public static GraphicsDeviceManager Graphics { get; private set; }

        /// <summary>
        /// Seconds per update at the fixed 30 frames a second.
        /// </summary>
        public const float TIMESTEP = GlobalDefines.FIXEDFRAME_TIME;
        
        /// <summary>
        /// Reads the live viewport, so it is only valid once the graphics device exists, from
        /// Initialize onward.
        /// </summary>
        public int getWidth()
        {
            return GraphicsDevice.Viewport.Width;
        }

        public int getHeight()
        {
            return GraphicsDevice.Viewport.Height;
        }

        /// <summary>
        /// Maps an x coordinate from the 800-wide design space to the real viewport width, e.g. 400
        /// on a 1280-wide viewport gives 400 / 800 * 1280 = 640.
        /// </summary>
        public float relativeX(float xin)
        {
            return (xin / 800.0f * getWidth());
        }

        /// <summary>
        /// Same mapping for y against a 480-high design space, e.g. 240 on a 720-high viewport
        /// gives 360.
        /// </summary>
        public float relativeY(float yin)
        {
            return (yin / 480.0f * getHeight());
        }
        /// <summary>
        /// Supplies seeds for both RandomNumber overloads.
        /// </summary>
        System.Random m_Random;
        /// <summary>
        /// True while the scripted sequence runs; the frame SequenceManager.Update returns false,
        /// the boss battle starts and the level-complete check takes over. InitLevel sets it back
        /// to true.
        /// </summary>
        bool m_bUpdatingSequenceManager = true;

        public Game1()
        {
            m_Random = new Random();
            Graphics = new GraphicsDeviceManager(this);
		    // The 800x480 back buffer matches the design space used by relativeX and relativeY.
		    Graphics.PreferredBackBufferWidth	= 800;
		    Graphics.PreferredBackBufferHeight = 480;
		    Graphics.SupportedOrientations		= DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
		    Graphics.IsFullScreen					= true;
            
            Content.RootDirectory = "Content";

            // Ticks per frame
		    this.TargetElapsedTime = TimeSpan.FromTicks(333332);	// 30 fps
		    // While the game is inactive, the framework sleeps this long between frames.
		    this.InactiveSleepTime = TimeSpan.FromSeconds(1);	

            // Only the title screen exists at start, so the first frames fall through to the
            // m_GameTitle branch.
            m_GameTitle = new GameTitle(this);
            m_GameStats = new GameStats(this);
            m_PowerUpManager = new PoweUpManager(this);
            m_WeatherManager = new WeatherManager(this);
            m_SpriteManager = new SpriteManager();
        }
        /// <summary>
        /// Recomputed every Update. The gamepad Back button counts on every frame it is held, while
        /// Escape counts only on the frame it goes down.
        /// </summary>
        public bool m_bPressedBack;
        /// <summary>
        /// Escape state from the previous frame, used for the edge test in Update.
        /// </summary>
        private bool m_bEscapeWasDown;
 
        protected override void Initialize()
        {
            // Sizes come from the title-safe area, and the scale factors are relative to a 480x320
            // base, e.g. an 800x480 area gives 800 / 480 = 1.667 and 480 / 320 = 1.5.
            m_GameStats.SCREEN_WIDTH = GraphicsDevice.Viewport.TitleSafeArea.Width;
            m_GameStats.SCREEN_HEIGHT = GraphicsDevice.Viewport.TitleSafeArea.Height;
            m_GameStats.SCREEN_WIDTH_HALF = GraphicsDevice.Viewport.TitleSafeArea.Width / 2;
            m_GameStats.SCREEN_HEIGHT_HALF = GraphicsDevice.Viewport.TitleSafeArea.Height / 2;
            m_GameStats.m_fXScaleFromIphone = m_GameStats.SCREEN_WIDTH / 480.0f;
            m_GameStats.m_fYScaleFromIphone = m_GameStats.SCREEN_HEIGHT/ 320.0f;
      
            // Init variable here
            m_HudManager = new HudManager(this, 1.0f);
            // The handlers are attached before the component is added, so no event raised after
            // registration is missed.
            m_BackgroundMusicManager = new BackgroundMusicManager(this);
            m_BackgroundMusicManager.PromptGameHasControl += MusicManagerPromptGameHasControl;
            m_BackgroundMusicManager.PlaybackFailed += MusicManagerPlaybackFailed;
            Components.Add(m_BackgroundMusicManager);
            
            // base.Initialize initializes the registered components and then calls LoadContent, so
            // the HUD and music manager already exist when LoadContent runs.
            base.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            m_SpriteBatch = new SpriteBatch(GraphicsDevice);

            m_TextureMainMenu = Content.Load<Texture2D>("Images/MainMenu");
            m_TextureEffects = Content.Load<Texture2D>("Images/EFFECTS");
            m_TextureEnemies1 = Content.Load<Texture2D>("Images/enemies1");
            m_TextureWalker = Content.Load<Texture2D>("Images/walker");


            m_FontMainMenu = Content.Load<SpriteFont>("MainMenuMainFont");
            // Characters missing from the font are drawn as 'X' instead of causing an exception
            // when text is drawn.
            m_FontMainMenu.DefaultCharacter = 'X';

            m_FontGeneralText = Content.Load<SpriteFont>("MainMenuGeneralText");
            m_FontGeneralText.DefaultCharacter = 'X';

            // Init all the bitmaps/sounds/spritesheets here

            m_SoundManager = new SoundManager(this, m_GameStats);
            m_MenuMusic = Content.Load<Song>("Sounds/platonzent_smaller");
            m_GameplayMusic = Content.Load<Song>("Sounds/moving_targets_128kbps");

            // The manager is created in Initialize, which runs before LoadContent, so in the
            // normal flow the menu music starts here.
            if (null != m_BackgroundMusicManager)
            {
                m_BackgroundMusicManager.Play(m_MenuMusic);
                m_BackgroundMusicManager.SetVolume(m_GameStats.m_VolumeMusic);
            }

        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Releases every asset loaded through this ContentManager.
            Content.Unload();
        }
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Escape stands for the phone's Back button; like it, a press counts once.
            bool bEscapeDown = Keyboard.GetState().IsKeyDown(Keys.Escape);
            m_bPressedBack = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || (bEscapeDown && !m_bEscapeWasDown);
            m_bEscapeWasDown = bEscapeDown;
            // Runs every frame, whichever screen is active.
            m_GameStats.Update();
            if (null != m_ScrollLayersManager)
            {
                // The HUD updates even while paused; everything below runs only when the game is
                // not paused.
                m_HudManager.Update(gameTime);

                if (false == m_GameStats.m_bPaused)
                {
                    if (true == m_bUpdatingSequenceManager)
                    {
                        // Once this returns false, the flag stays false for the rest of the level,
                        // so StartBossBattle is called only once.
                        m_bUpdatingSequenceManager = m_SequenceManager.Update();
                        if (false == m_bUpdatingSequenceManager)
                        {
                            // Start boss
                            m_EnemyManager.StartBossBattle();
                        }
                    }
                    else if (GameState.kState_GameRunning == m_GameStats._CurrentState
                        && 0 == m_EnemyManager.GetNumActiveEnemies())
                    {
                        // After the sequence has ended, the level completes on the first running
                        // frame with no active enemies.
                        m_GameStats.SetCurrentState(GameState.kState_LevelComplete);
                    }


                    m_Robot.Update(gameTime);
                    // Each weapon is checked on its own, so several can fire in the same frame.
                    if (true == m_GameStats.bFiring)
                    {
                        if (true == m_HudManager.CanFireWeapon(HudManager.BTN_INDEX_BIGROUNDS))
                        {
                            m_Robot.LaunchBigRound();
                        }
                        if (true == m_HudManager.CanFireWeapon(HudManager.BTN_INDEX_LASER))
                        {
                            m_Robot.LaunchSimpleLaser();
                        }
                        if (true == m_HudManager.CanFireWeapon(HudManager.BTN_INDEX_FLAMETHROWER))
                        {
                            m_Robot.AddFlame();
                        }
                        if (true == m_HudManager.CanFireWeapon(HudManager.BTN_INDEX_GATTLING))
                        {
                            m_Robot.AddMachineGunFire();
                        }
                    }
                }
            }
            else  if (null != m_MainMenu)
            {
                // A result of 1 means PLAY; other values keep the menu up.
                int nResult = m_MainMenu.Update(gameTime);
                if (1 == nResult)
                {// pressed PLAY
                    // The menu is released before StartNewGame; InitLevel then sets
                    // m_ScrollLayersManager, so the next frame takes the gameplay branch.
                    m_MainMenu.Dispose();
                    m_MainMenu = null;
                    StartNewGame();
                }
            }
            else if (null != m_GameTitle)
            {
                if (1 == m_GameTitle.Update(gameTime))
                {
                    // Nulling the title means it is never shown again.
                    m_MainMenu = new MainMenu(this);
                    m_GameTitle = null;
                }
            }

            // Updates the registered components, including the music manager.
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Same screen order as Update, so the screen drawn matches the one just updated.
            if (null != m_ScrollLayersManager)
            {

                GraphicsDevice.Clear(Color.Black);
                // Gameplay draws with NonPremultiplied blending, like the menu and title; the
                // additive flashes restart the batch in that mode.
                m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                m_ScrollLayersManager.Draw(gameTime, m_SpriteBatch, m_Robot);
                m_EnemyManager.Render(gameTime);
                // Power-ups are advanced here, once per drawn frame, rather than in Update.
                m_PowerUpManager.Update();
                m_ExplosionManager.Render();
                // 0 continues play, 1 goes to the next level, 2 returns to the main menu, and 3
                // starts a new game.
                int nResult = m_HudManager.Render(gameTime);
                if (0 != nResult)
                {
                    DisableAds();
                    if (2 == nResult)
                    {// main menu
                        // Nulling these two ends gameplay; the other level objects stay until the
                        // next InitLevel replaces them.
                        m_ScrollLayersManager = null;
                        m_ExplosionManager = null;
                        m_MainMenu = new MainMenu(this);
                        m_BackgroundMusicManager.Play(m_MenuMusic);
                    }
                    else if (1 == nResult)
                    { // Next level
                        // A result of 0 means the last level is done, so the player goes back to
                        // the menu.
                        if (StartNextLevel() != 1)
                        {
                            m_ScrollLayersManager = null;
                            m_ExplosionManager = null;
                            m_MainMenu = new MainMenu(this);
                            m_BackgroundMusicManager.Play(m_MenuMusic);
                        }
                    }
                    else if (3 == nResult)
                    {
                        StartNewGame();
                    }
                }

            }
            else if (null != m_MainMenu)
            {
                GraphicsDevice.Clear(Color.Black);
                m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                m_MainMenu.Draw();
            }
            else if (null != m_GameTitle)
            {
                m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                GraphicsDevice.Clear(Color.Black);
                m_GameTitle.Draw(m_TextureMainMenu, m_SpriteBatch, getWidth(), getHeight());
            }

            // Closes whichever Begin ran in the branches above.
            m_SpriteBatch.End();
            base.Draw(gameTime);
        }
        /// <summary>
        /// InitLevel must come first, because it creates the new HudManager that
        /// ResetVarsForNextLevel then resets.
        /// </summary>
        public void StartNewGame()
        {
            InitLevel();
            m_GameStats.StartNewGame();
            m_HudManager.ResetVarsForNextLevel();
        }

        /// <summary>
        /// Pre-increment, e.g. Level 2 becomes 3, and the level loads and returns 1; Level 3
        /// becomes 4, which is reset to 0 and returns 0, so levels 0 to 3 are played.
        /// </summary>
        public int StartNextLevel()
        {
            if ((++m_GameStats.Level) >= 4)
            {
                m_GameStats.Level = 0; // game complete
                return 0;

            }
            InitLevel();
            return 1;
        }

        /// <summary>
        /// Builds fresh enemy, player, HUD, shot, scroll, sequence and explosion managers, starts
        /// gameplay music and sets the state to running.
        /// </summary>
        public void InitLevel()
        {
            m_GameStats.ResetScoreAndPointsForLevel();
            m_EnemyManager = new EnemyManager(this);

            // The scale follows screen height against a 320 base, times 1.25, e.g. 480 gives
            // 1.875, which puts the robot at y = 480 - 135 * 1.875 = 226.875.
            float fScale = ((m_GameStats.SCREEN_HEIGHT) / 320.0f) * 1.25f;
            m_Robot = new MainPlayerEntity(this, new Vector2(0, (m_GameStats.SCREEN_HEIGHT) - (135.0f * fScale)), fScale);
            // States are added in this order: walk right, then halt.
            m_Robot.AddState(MainPlayerEntity.State_WalkRight);
            m_Robot.AddState(MainPlayerEntity.State_Halt);
            m_HudManager = new HudManager(this, fScale);
            m_EnemyShotsManager = new EnemyShotsManager(this);
            m_ScrollLayersManager = new ScrollLayersManager(this);
            m_SequenceManager = new SequenceManager(this);
            // Reset so the new level's sequence runs before any boss battle.
            m_bUpdatingSequenceManager = true;
            m_ExplosionManager = new ExplosionManager(this);
            m_BackgroundMusicManager.Play(m_GameplayMusic);
            m_GameStats.SetCurrentState(GameState.kState_GameRunning);
        }
        
        /// <summary>
        /// Each call seeds a new Random from m_Random, and the result lies in [min, max);
        /// System.Random throws if min &gt; max.
        /// </summary>
        public int RandomNumber(int min, int max)
        {
            int seed = m_Random.Next();
            System.Random newRandom = new Random(seed);        
            int result = newRandom.Next(min, max);
            return result;
        }
        /// <summary>
        /// Returns a value in [0, max); System.Random throws on a negative max.
        /// </summary>
        public int RandomNumber(int max)
        {
            int seed = m_Random.Next();
            System.Random newRandom = new Random(seed);        
            int result = newRandom.Next(max);
            return result;
        }
        /// <summary>
        /// Shown when the music manager raises PromptGameHasControl, with YES at index 0 and NO at
        /// index 1.
        /// </summary>
        private void MusicManagerPromptGameHasControl(object sender, EventArgs e)
        {
            string title = AppResources.USEGAMEMUSIC;
            string text = AppResources.USEGAMEMUSIC_DETAILED;

            string[] buttons = { AppResources.YES, AppResources.NO };

            Guide.BeginShowMessageBox(
                title,
                text,
                buttons, 0, MessageBoxIcon.None,
                (result) =>
                {
                    // EndShowMessageBox gives null when the box is dismissed without a choice, so
                    // only an explicit YES stops the MediaPlayer.
                    int? selection = Guide.EndShowMessageBox(result);
                    if (selection.HasValue && selection.Value == 0)
                    {
                        MediaPlayer.Stop();
                    }
                }, null);
        }

        /// <summary>
        /// An OK-only notice with no callback, so nothing happens after it closes.
        /// </summary>
        private void MusicManagerPlaybackFailed(object sender, EventArgs e)
        {
            string[] buttons = { AppResources.OK };

            Guide.BeginShowMessageBox(
                AppResources.CANTPLAYMUSIC, AppResources.CANTPLAYMUSIC_DETAILED,
                buttons, 0, MessageBoxIcon.None,
                null, null);
        }
        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            // Gives GameStats a chance to offer the full version when the game closes.
            m_GameStats.GetFullVersionIfTrial();
        }

        protected override void OnActivated(object sender, EventArgs args)
        {
            // The trial state is refreshed on every activation; the null check covers activation
            // before m_GameStats is assigned.
            if (null != m_GameStats)
            {
                m_GameStats.IsTrialMode = Guide.IsTrialMode;
            }
        }

        #region IAdapp

        public void EnableAds() 
        {
            EnableAds(true);
        }

        public void DisableAds()
        {
            EnableAds(false);
        }
        public void EnableAds(bool bEnable)
        {
        }
        #endregion
    }

    /// <summary>
    /// Holds the details for a onscreen button that is not XNA drawn
    /// </summary>
    public class SimpleBtn
    {
        public Vector2 origin;
        /// <summary>
        /// Starts fully transparent.
        /// </summary>
        public float fAlpha = 0.0f;
        public float fScale;
        public UInt16 uState;
    }

    public class EnemyScoreDisplay
    {
        public Vector2 pt;
        public int score;
        public float fTime;
        public int Direction;

    }
}
