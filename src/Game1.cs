/*
 * Sets up and drives the main game object. The constructor builds the levels with their credits,
 * four default ships, and the snow and bubble particle fields. Initialize registers the
 * EasyStorage save device and gamer services, fixes a 1920 by 1080 window, fills the profile
 * colour table and seeds the profile list. LoadContent loads textures, fonts, sounds and songs,
 * and builds the alpha-test and stencil objects, two 2048-square render targets and the
 * split-screen viewports. Update only forwards to the base class, and Draw picks what to render
 * each frame by comparing the string GameState against fixed names.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using EasyStorage;
#endregion


namespace GravityFighters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Edge length in pixels of both render targets and of the orthographic projection given to
        /// alphaTestEffect, so changing it resizes all three together.
        /// </summary>
        private const int PlanetDataSize = 2048;
        int BaseFlashCounter = 0;
        
        /// <summary>
        /// Holds the EasyStorage device created in Initialize and stays null until Initialize has
        /// run.
        /// </summary>
        IAsyncSaveDevice saveDevice;
        char TestChar;
        public int NumberOfPlayers = 1;
        /// <summary>
        /// Four ships made in the constructor and given the controller values 0, 1, 4 and 5 in
        /// Initialize. They are also the first four entries of Profiles.
        /// </summary>
        Ship[] myShip = new Ship[4];
        /// <summary>
        /// Filled with 24 colours in Initialize and empty before that.
        /// </summary>
        List<Color> ProfileColors = new List<Color>();
        List<int> OldColors = new List<int>();

        List<Ship> Profiles = new List<Ship>();
        List<Anim> myAnims = new List<Anim>();
        public List<Present> myPresents = new List<Present>();
        List<Projectiles> myProjectiles = new List<Projectiles>();
        List<Explosion> myExplosions = new List<Explosion>();
        List<Craters> myCraters = new List<Craters>();
        List<MenuObject> MainMenu = new List<MenuObject>();
        List<Ship> ActiveProfiles = new List<Ship>();
        List<Level> AllMaps = new List<Level>();
        List<Level> MapCycle = new List<Level>();
        List<Ship> SortedProfiles = new List<Ship>();
        List<Ship> LMSProfiles = new List<Ship>();

        Texture2D BubbleTexture;
        Texture2D BaseLight;
        Texture2D bbutton;
        Texture2D ShieldPresent;
        Texture2D LoadingTexture;
        Texture2D GravityFighter;
        Texture2D StarAnimTexture, ContentTexture3p;



        int NextShipToAssign;
        float GlobalScaling = 1.00f;

        bool firstTime = true;

        int introcounter = 0;
        int MenuScrollerX = 0;
        Song IntroSong;
        int DrawCounter = 0;
        int SelectedColor = 0;


        Texture2D ContentTexture, WeaponSelected, JetAnimationTexture;
        Texture2D snowTexture;
        Snow snow;
        Bubbles myBubbles;
        int WaterStartPos = 0;

        public Vector2 FlagPosition;
        public int HasFlag = 100;

        int LoadingTimer = 0;


        int ProgramCounter = 0;

        Level CurrentLevel;
        Level ShipWreck;
        Level Caves;
        Level Snowy;
        Level Motherboard;
        Level testLevel;

        SoundEffect ShotGunSound;
        SoundEffect ExplosionSound;
        SoundEffect MissileLaunched;
        SoundEffect EngineSound;
        bool GameOver = false;

        private float craterRotation = 0f;
        private Vector2 craterPosition;

        Texture2D drawingTexture;

        int PresentSpawnCounter = 0;
        int MissileAnimCounter = 0;


        int SelectedMap = 0;


        GamePadState gamePadState;
        GamePadState oldGamePadState;  // Last frame's controller state
        GamePadState[] oldPadStates = new GamePadState[4];  // Last frame's state of each controller, for pause and quit
        KeyboardState keyboardState;
        KeyboardState previousKeyboardState;
        GraphicsDeviceManager graphics;
        public int MapWidth;
        public int MapHeight;

        bool TitleSafe = false;
        bool IsLMS = false;
        bool MatchDraw = false;
        bool IsDraw = false;
        bool StartLMS = true;
        bool StartinUpMap = true;
        int flashtime = 20;
        bool ChangeMap = false;

        Vector2 CamCenter;

        SpriteBatch spriteBatch;
        Random random;
        /// <summary>
        /// MenuState and GameState are plain strings. Draw compares GameState with exact names such
        /// as "MainMenu" and "GameRunning", so a value that matches none of those names draws
        /// nothing in that frame.
        /// </summary>
        public string MenuState = "MainMenu";
        public string GameState = "MainMenu";
        public List<Base> BaseList = new List<Base>();
        private Texture2D WaterTexture;
        private Texture2D StarTexture;
        private Texture2D InfoBar;
        private Vector2 OldCamPos = new Vector2();


 

        private Texture2D BombTexture;

        private Texture2D TransparentShipTexture;
        private Texture2D TransparentBulletTexture;
        private Texture2D FlagTexture;
        private Texture2D HomingMissilePresent;
        private Texture2D ClusterBombPresent;
        private Texture2D BombPresentTexture;
        private Texture2D MissilePresentTexture;

        private Camera2d cam = new Camera2d();
        private Snow menusnow;
        private Song MainGameSong;
        private Texture2D Missile, ExplosionAnim;

        Anim StarAnimation;
        Anim JetAnimation;
        /// <summary>
        /// Both render targets are created in LoadContent with a 24-bit depth and 8-bit stencil
        /// buffer, which the stencil states below require. activeRenderTarget starts out pointing
        /// at A and textureRenderTarget at B.
        /// </summary>
        RenderTarget2D renderTargetA;
        RenderTarget2D renderTargetB;
        RenderTarget2D activeRenderTarget;
        RenderTarget2D textureRenderTarget;
        AlphaTestEffect alphaTestEffect;

        /// <summary>
        /// Built in LoadContent. stencilAlways writes 1 into the stencil buffer wherever it draws,
        /// while stencilKeepIfZero lets pixels through only where the stencil still holds 0.
        /// </summary>
        DepthStencilState stencilAlways;
        DepthStencilState stencilKeepIfZero;

        public int FinishedLoadingTimer = 0;
        SpriteBatch mSpriteBatch;

        Texture2D BackgroundTexture;
        SpriteFont scrollerfont;
       SpriteFont font;

        Texture2D shipstripe, ship, background;

        public Texture2D collisionTexture;
        Texture2D PresentTexture;
        Texture2D bullet;
        Texture2D Crater40Texture;
        Texture2D undestructable;

        int CraterCounter = 0;

        bool MenuCreated = false;
        bool JustPressedButton = false;
        bool MatrixCreated = false;

        int flashcounter = 0;
        

        int MenuKeyTimer = 0;


        string ProfileStats = "";
        int ASCII_CODE = 65;
        bool AllIsLoaded = false;
        int RoundsPlayed = 0;
        int RoundsPerMatch = 10;
        string TempName = "";

        int SelectedItem=4;
        int SFXVolume = 100;
        int MusicVolume = 100;
        
        
        private string PreviousButton = "";

        private int CollisionMatrixScale = 2;
        private int BubbleParticlesIngame = 100;

        private int SnowParticlesInGame = 170;

        
        int NumberOfWeapons = 3;
     
        public int TempExplosionCreated = 0;
        
        makeCollisionMatrix ColDetect = new makeCollisionMatrix();

        /// <summary>
        /// Viewports for full screen, two-way and four-way split. Their positions and sizes are
        /// only filled in by LoadContent from the back buffer size, so they are all zero before
        /// that.
        /// </summary>
        Viewport StandardVP = new Viewport();
        Viewport LeftVP = new Viewport();
        Viewport RightVP = new Viewport();
        Viewport UpperLeftVP = new Viewport();
        Viewport UpperRightVP = new Viewport();
        Viewport LowerLeftVP = new Viewport();
        Viewport LowerRightVP = new Viewport();

        int startY = 0;
        int startX = 30;
        int SpriteStartY = -37;

        /// <summary>
        /// Runs before Initialize. Field initializers have already run by this point, so Snow gets
        /// 170 particles and Bubbles gets 100. The Bubbles height is 4096 minus WaterStartPos,
        /// which is still 0, giving 4096.
        /// </summary>
        public Game1()
        {
            // Shipwreck and Caves pass ten names to Level and the other levels pass nine. In the
            // sixth place Motherboard passes an empty string, where Shipwreck and Caves pass
            // "Bubbles" and Snowy passes "Snow". Each level's Credits list is filled with display
            // lines right after the level is built.
            ShipWreck = new Level("Shipwreck", "ShipwreckUndestructable", "ShipwreckBackground", "ShipwreckContent", "Dark lights_0", "Bubbles", "CaptureTheFlag", "ShipwreckContent3p", "ShipwreckLoading", "ShipwreckWater");
            ShipWreck.Credits.Add("Credits for ShipWreck");
            ShipWreck.Credits.Add("Graphics by Anders Berg");
            ShipWreck.Credits.Add("Level soundtrack Dark Lights composed by Per Holm");
            ShipWreck.Credits.Add("(http://opengameart.org)");

            Caves = new Level("Caves", "CavesUndestructable", "ShipwreckBackground", "CavesContent", "Crystaline", "Bubbles", "CaptureTheFlag", "CavesContent3p", "CavesLoading", "CavesWater");
            Caves.Credits.Add("Credits for Caves");
            Caves.Credits.Add("Graphics by Anders Berg");
            Caves.Credits.Add("Level soundtrack Crystaline composed by Per Holm");
            Caves.Credits.Add("(http://opengameart.org)");


            Snowy = new Level("Snowy", "SnowyUndestructable", "SnowyBackground", "SnowyContent", "LetItSnow", "Snow", "CaptureTheFlag", "SnowyContent3p", "SnowyLoading");
            Snowy.Credits.Add("Credits for Snowy");
            Snowy.Credits.Add("Level design by Nils Ek");
            Snowy.Credits.Add("Graphics by Olof Strand");
            Snowy.Credits.Add("Music by Nils Ek");


            Motherboard = new Level("Motherboard", "MotherboardUndestructable", "MotherboardBackground", "MotherboardContent", "RedDoors", "", "CaptureTheFlag", "MotherboardContent3p", "MotherboardLoading");
            Motherboard.Credits.Add("Credits for Motherboard");
            Motherboard.Credits.Add("Graphics by Anders Berg");
            Motherboard.Credits.Add("Music by Karl Dahl (Tonefox of QRS)");

 
            // testLevel is built here but is not one of the levels added to AllMaps in Initialize.
            testLevel = new Level("collisionbig", "undestructable", "Background", "Content", "Shadows", "Snow", "", "Content", "SkydiveLoading" );

            // The second constructor argument differs per ship (3, 4, 0, 1). The controller each
            // ship uses is set separately in Initialize.
            myShip[0] = new Ship("Create", 3);
            myShip[1] = new Ship("Profiles", 4);
            myShip[2] = new Ship("Before", 0);
            myShip[3] = new Ship("Playing", 1);

            Content.RootDirectory = "Content";
            
            ColDetect.MatrixCreated = false;
            



            // The GraphicsDeviceManager is created in the constructor so that the graphics device
            // exists by the time Initialize and LoadContent run.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // The texture fields passed by ref are still null at this point. JetAnimationTexture
            // and StarAnimTexture are only loaded later, in LoadContent.
            JetAnimation = new Anim(0, 0, 100, 100, 11, ref JetAnimationTexture, 0.5f, 1.0f, 10, "StarAnim", true);
            StarAnimation = new Anim(0, 0, 40, 40, 46, ref StarAnimTexture, 0.00f, 1.0f, 10, "StarAnim", true);
            snow = new Snow(4096, 4096, SnowParticlesInGame);
            myBubbles = new Bubbles(4096, 4096-WaterStartPos, BubbleParticlesIngame);
            random = new Random();


        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            //Creating the device
            EasyStorageSettings.SetSupportedLanguages(Language.English);
            // The save device is added to Components, so the framework initializes it in
            // base.Initialize and updates it every frame.
            SharedSaveDevice s = new SharedSaveDevice();
            

            Components.Add(s);
            // saveDevice keeps the device under its interface type, and the SaveCompleted handler
            // is attached through that reference further down. The cancel and disconnect handlers
            // are attached before PromptForDevice, so they are in place when the prompt runs.
            saveDevice = s;
            // Register events with the save device
            s.DeviceSelectorCanceled += saveDevice_DeviceSelectorCanceled;
            s.DeviceDisconnected += saveDevice_DeviceDisconnected;

            // Finally, prompt for a save device if necessary
            s.PromptForDevice();
            
            
            // Gamer services are also added as a component, so the framework initializes and
            // updates them together with the save device.
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            // AllMaps lists four levels in the order Caves, Motherboard, Snowy, Shipwreck. Any
            // index into AllMaps follows this order.
            AllMaps.Add(Caves);
            AllMaps.Add(Motherboard);
            AllMaps.Add(Snowy);
            AllMaps.Add(ShipWreck);

            saveDevice.SaveCompleted += new SaveCompletedEventHandler(saveDevice_SaveCompleted);

            // The display-mode size set here is replaced by 1920 by 1080 before ApplyChanges. Only
            // the fixed size takes effect, and it is shown in a window rather than full screen.
            graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            graphics.PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
            graphics.IsFullScreen = false;
            
            
            graphics.PreferredBackBufferWidth = 1920;
            graphics.PreferredBackBufferHeight = 1080;
            // ApplyChanges runs before base.Initialize, which then calls LoadContent. Because of
            // this order, the viewports built in LoadContent read 1920 by 1080 from the preferred
            // back buffer size.
            graphics.ApplyChanges();

            // These controller numbers belong to the four default ships, which the constructor
            // created without one.
            myShip[0].Controller = 0;
            myShip[1].Controller = 1;
            myShip[2].Controller = 4;
            myShip[3].Controller = 5;
            // ProfileColors holds 24 entries; indexes used for profile colours must stay within 0
            // to 23.
            ProfileColors.Add(new Color(0, 0, 255));
            ProfileColors.Add(new Color(0, 255, 0));
            ProfileColors.Add(new Color(255, 0, 0));
            ProfileColors.Add(new Color(0, 255, 255));
            ProfileColors.Add(new Color(255, 255, 0));
            ProfileColors.Add(new Color(255, 0, 255));
            ProfileColors.Add(new Color(100, 0, 255));
            ProfileColors.Add(new Color(0, 255, 100));
            ProfileColors.Add(new Color(255, 100, 0));
            ProfileColors.Add(new Color(100, 255, 255));
            ProfileColors.Add(new Color(255, 255, 100));
            ProfileColors.Add(new Color(255, 100, 255));
            ProfileColors.Add(new Color(0, 0, 128));
            ProfileColors.Add(new Color(0, 128, 0));
            ProfileColors.Add(new Color(128, 0, 0));
            ProfileColors.Add(new Color(0, 128, 128));
            ProfileColors.Add(new Color(128, 128, 0));
            ProfileColors.Add(new Color(128, 0, 128));
            ProfileColors.Add(new Color(100, 0, 128));
            ProfileColors.Add(new Color(0, 128, 100));
            ProfileColors.Add(new Color(128, 100, 0));
            ProfileColors.Add(new Color(100, 128, 128));
            ProfileColors.Add(new Color(128, 128, 100));
            ProfileColors.Add(new Color(128, 100, 128));

            // Copying the current keyboard state into previousKeyboardState means a key already
            // held at startup does not count as newly pressed on the first comparison.
            keyboardState = Keyboard.GetState();
            previousKeyboardState = keyboardState;
            
            // Profiles starts with the four default ships, in myShip order.
            Profiles.Add(myShip[0]);
            Profiles.Add(myShip[1]);
            Profiles.Add(myShip[2]);
            Profiles.Add(myShip[3]);


            // base.Initialize initializes the registered components and then calls LoadContent.
            base.Initialize();
        }


        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            BubbleTexture = Content.Load<Texture2D>("Bubble");
            BaseLight = Content.Load<Texture2D>("Light");

            ShieldPresent = Content.Load<Texture2D>("ShieldPresent");
            PresentTexture = Content.Load<Texture2D>("Present");
            JetAnimationTexture = Content.Load<Texture2D>("jetanimation");
            IntroSong = Content.Load<Song>("Intro");
            bbutton = Content.Load<Texture2D>("b-button");

            // GravityFighter is loaded through LoadTextureStream, while every other asset in this
            // method comes from Content.Load.
            GravityFighter = LoadTextureStream("GravityFighter");
            StarTexture = Content.Load<Texture2D>("Star");
            WeaponSelected = Content.Load<Texture2D>("WeaponSelected");
            HomingMissilePresent = Content.Load<Texture2D>("HomingMissilepresent");
            ClusterBombPresent = Content.Load<Texture2D>("ClusterBombPresent");
            MissilePresentTexture = Content.Load<Texture2D>("missilepresent");
            BombPresentTexture = Content.Load<Texture2D>("bombpresent");
            MainGameSong = Content.Load<Song>("LetItSnow");
            snowTexture = Content.Load<Texture2D>("snow");


            Missile = Content.Load<Texture2D>("Missile");
            StarAnimTexture = Content.Load<Texture2D>("staranimation");
            ExplosionAnim = Content.Load<Texture2D>("ExplosionAnim");
            spriteBatch = new SpriteBatch(GraphicsDevice);
           



            font = Content.Load<SpriteFont>("SpriteFont1");
            scrollerfont = Content.Load<SpriteFont>("Scrollerfont");
            ship = Content.Load<Texture2D>("ship");
            shipstripe = Content.Load<Texture2D>("shipstripe");
            // mSpriteBatch is a separate sprite batch on the same graphics device as spriteBatch.
            mSpriteBatch = new SpriteBatch(graphics.GraphicsDevice);


            
            bullet = Content.Load<Texture2D>("BulletNy");




            spriteBatch = new SpriteBatch(GraphicsDevice);


            ExplosionSound = Content.Load<SoundEffect>("ExplosionSound");

            ShotGunSound = Content.Load<SoundEffect>("ShotGunSound");
            MissileLaunched = Content.Load<SoundEffect>("MissileLaunched");
            EngineSound = Content.Load<SoundEffect>("EngineSound");
            FlagTexture = Content.Load<Texture2D>("Flag");


            TransparentShipTexture = Content.Load<Texture2D>("transparentplayer");
            TransparentBulletTexture = Content.Load<Texture2D>("transparentBullet");
            Crater40Texture = Content.Load<Texture2D>("Crater40");
            BombTexture = Content.Load<Texture2D>("Bomb");
            
            #region Alpha init stuf
            //Create effect.
            Matrix projection = Matrix.CreateOrthographicOffCenter(
                0, PlanetDataSize,
                PlanetDataSize, 0,
                0, 1);

            // The projection maps 0 to 2048 on x from left to right and 0 to 2048 on y from top to
            // bottom, so a 2048-square render target is addressed in pixel units. The half-pixel
            // translation is multiplied in ahead of it, so vertices are shifted before they are
            // projected.
            Matrix halfPixelOffset = Matrix.CreateTranslation(-0.5f, -0.5f, 0);

            alphaTestEffect = new AlphaTestEffect(GraphicsDevice);
            alphaTestEffect.VertexColorEnabled = true;
            alphaTestEffect.DiffuseColor = Color.White.ToVector3();
            // With AlphaFunction set to Equal and ReferenceAlpha set to 0, only pixels whose alpha
            // is exactly 0 are drawn. Any pixel with another alpha is discarded.
            alphaTestEffect.AlphaFunction = CompareFunction.Equal;
            alphaTestEffect.ReferenceAlpha = 0;
            // The chained assignment sets both World and View to the identity matrix, which leaves
            // the projection as the only transform.
            alphaTestEffect.World =
            alphaTestEffect.View = Matrix.Identity;
            alphaTestEffect.Projection = halfPixelOffset * projection;

            //Stencil states for sprite batch effects.
            stencilAlways = new DepthStencilState();
            // Every pixel this state draws replaces its stencil value with 1. Depth testing is
            // off, so only the stencil test decides which pixels pass.
            stencilAlways.StencilEnable = true;
            stencilAlways.StencilFunction = CompareFunction.Always;
            stencilAlways.StencilPass = StencilOperation.Replace;
            stencilAlways.ReferenceStencil = 1;
            stencilAlways.DepthBufferEnable = false;

            stencilKeepIfZero = new DepthStencilState();
            stencilKeepIfZero.StencilEnable = true;
            // Pixels pass only where the stencil equals 0, which means nowhere a stencilAlways
            // pass has drawn since the stencil was last cleared. The stencil value itself is left
            // unchanged.
            stencilKeepIfZero.StencilFunction = CompareFunction.Equal;
            stencilKeepIfZero.StencilPass = StencilOperation.Keep;
            stencilKeepIfZero.ReferenceStencil = 0;
            stencilKeepIfZero.DepthBufferEnable = false;

            //Create render targets

            #endregion
            renderTargetA = new RenderTarget2D(GraphicsDevice, PlanetDataSize, PlanetDataSize, false,
                SurfaceFormat.Color, DepthFormat.Depth24Stencil8);

            renderTargetB = new RenderTarget2D(GraphicsDevice, PlanetDataSize, PlanetDataSize, false,
                SurfaceFormat.Color, DepthFormat.Depth24Stencil8);

            

            activeRenderTarget = renderTargetA;

            textureRenderTarget = renderTargetB;


            drawingTexture = collisionTexture;

            #region viewporter
            // *********Fyller hela fönstret*****
            StandardVP.X = 0;
            StandardVP.Y = 0;
            // All viewport sizes come from the preferred back buffer, which is 1920 by 1080 after
            // Initialize.
            StandardVP.Width = graphics.PreferredBackBufferWidth;
            StandardVP.Height = graphics.PreferredBackBufferHeight;

            LeftVP.X = 0;
            LeftVP.Y = 0;
            LeftVP.Width = graphics.PreferredBackBufferWidth / 2;
            LeftVP.Height = graphics.PreferredBackBufferHeight;

            // The right half starts 2 pixels past the middle and is 2 pixels narrower. At a width
            // of 1920, the left viewport covers x 0 to 959 and the right one covers x 962 to 1919,
            // leaving a 2-pixel divider between them.
            RightVP.X = graphics.PreferredBackBufferWidth / 2 + 2;
            RightVP.Y = 0;
            RightVP.Width = graphics.PreferredBackBufferWidth / 2 - 2;
            RightVP.Height = graphics.PreferredBackBufferHeight;

            UpperRightVP.X = graphics.PreferredBackBufferWidth / 2 + 2;
            UpperRightVP.Y = 0;
            UpperRightVP.Width = graphics.PreferredBackBufferWidth / 2 - 2;
            // The upper viewports are half the back buffer height, which is 540 rows at 1080.
            UpperRightVP.Height = graphics.PreferredBackBufferHeight / 2;

            UpperLeftVP.X = 0;
            UpperLeftVP.Y = 0;
            UpperLeftVP.Width = graphics.PreferredBackBufferWidth / 2;
            UpperLeftVP.Height = graphics.PreferredBackBufferHeight / 2;

            LowerRightVP.X = graphics.PreferredBackBufferWidth / 2 + 2;
            // The lower viewports start at y 542 and are 15 pixels shorter than half the height.
            // At 1080 they run from row 542 to row 1066, which leaves a 2-row gap below the upper
            // viewports and 13 unused rows at the bottom.
            LowerRightVP.Y = graphics.PreferredBackBufferHeight / 2 + 2;
            LowerRightVP.Width = graphics.PreferredBackBufferWidth / 2 - 2;
            LowerRightVP.Height = graphics.PreferredBackBufferHeight / 2 - 15;

            LowerLeftVP.X = 0;
            LowerLeftVP.Y = graphics.PreferredBackBufferHeight / 2 + 2;
            LowerLeftVP.Width = graphics.PreferredBackBufferWidth / 2;
            LowerLeftVP.Height = graphics.PreferredBackBufferHeight / 2-15;
#endregion

        }


        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {

        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Only the base call runs here, and it updates the registered components, including
            // the save device and gamer services.
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Each state is checked with its own if rather than an else-if. If a called method
            // changes GameState, a later check can therefore also match in the same frame.
            if (GameState == "MainMenu") DrawMainMenu();
            

            if (GameState == "GameRunning")
            {
                PlayGame();
            }

            // Resetting the render target to null means that whatever target the menu or PlayGame
            // left bound, the screens handled below draw to the back buffer.
            GraphicsDevice.SetRenderTarget(null);

            if (GameState == "MatchReport")
            {
                // The report is drawn from SortedProfiles, so it receives the players in whatever
                // order that list holds.
                MatchReport(SortedProfiles);
            }
            if (GameState == "Paused") GamePaused();
            if (GameState == "ReallyQuit") QuitWarning();
            if (GameState == "AssignControllers") AssignControllers();
            
        }



    }
 
}
