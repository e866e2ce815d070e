/*
 * Runs the game: it asks for a full-screen 1280x720 display, loads the shared textures, sound
 * effects, songs and XACT audio banks, and then drives a ScreenManager each frame. The constructor
 * stores the instance in a static field, so screens reach these resources, the SpriteBatch and the
 * sound and music helpers through AvDu.Inst. Initialize must finish its loading before any screen
 * runs, which is why the IntroScreen is added only at its end. Update pumps the audio engine and
 * then the screens. Draw clears the frame and draws the screens, and getDestRect turns currentZoom
 * into a centred target rectangle.
 */
#region Using Statements
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Perdues_dans_les_étoiles
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class AvDu : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Bounds for currentZoom, which starts at MIN_ZOOM; getDestRect uses currentZoom exactly
        /// as it finds it and does not clamp it to these values.
        /// </summary>
        public const float MIN_ZOOM = 0.9f;
        public const float MAX_ZOOM = 1f;

        public const int SITNUM_DEBUT = 0;
        public const int SITNUM_DEATH = 12;
        public const int SITNUM_DEATH2 = 99998;
        public const int SITNUM_CONTINUE = 52;
        public const int SITNUM_ENDOFDEMO = 28;
        public const int SITNUM_ENDOFGAME = 114;
        public const int SITNUM_BONUS1_DEBUT = 115;
        public const int SITNUM_BONUS1_FIN = 125;
        public const int SITNUM_BONUS2_DEBUT = 126;
        public const int SITNUM_BONUS2_FIN = 128;

        public const string CONTAINER_NAME = "Ninjas & Priestess";


        /// <summary>
        /// Public and mutable, and read on every getDestRect call, so a new value shows up on the
        /// next frame of any screen that draws into that rectangle.
        /// </summary>
        public float currentZoom = MIN_ZOOM;
        public ContentManager contentImageNow;

        public ContentManager contentImageOptionX;
        public ContentManager contentImageOptionY;
        public ContentManager contentImageOptionA;
        public ContentManager contentImageOptionB;

        SpriteBatch m_spriteBatch;
        GraphicsDeviceManager m_graphics;
        AudioEngine engine;
        SoundBank m_cueBank;
        WaveBank m_bank;
        public Texture2D texMenu;
        public Texture2D texIntro;
        public Texture2D texBestiaryUnlock;
        public Texture2D texEcranAchat;

        public Texture2D texMenuItem_QuitEnabled;
        public Texture2D texMenuItem_CreditsEnabled;
        public Texture2D texMenuItem_BestiaryEnabled;
        public Texture2D texMenuItem_NewGameEnabled;
        public Texture2D texMenuItem_ContinueDisabled;
        public Texture2D texMenuItem_ContinueEnabled;
        public Texture2D texMenuItem_PurchaseEnabled;
        public Texture2D texMenuItem_MoreGamesEnabled;
        public Texture2D texMenuItem_ExtraMenuEnabled;

        public Texture2D texBlank;
        public Texture2D texCredits;
        public Texture2D texMenuFee1;
        public Texture2D texMenuFee2;

        SoundEffect sfx1;
        SoundEffect sfx2;
        SoundEffect sfx3;
        SoundEffect sfx4;
        SoundEffect sfx5;
        SoundEffect sfx6;
        Song musMM;
        Song mus1;
        Song mus2;
        Song mus3;
        Song mus4;


        // Gestion du cloud.

        StorageDevice m_storageDevice;
        bool m_storageDeviceDiscarded;
        StorageContainer m_storageContainer;


        #region Gestion de la console et la musique
        private Cue m_musicCue;
        private SoundEffectInstance m_musicSFX;
        #endregion


        List<Situation> m_situations;
        public ScreenManager ScreenManager;

        /// <summary>
        /// Set by the constructor, so Inst is null until a game object has been constructed, and it
        /// refers to the most recently constructed one.
        /// </summary>
        static AvDu m_inst;
        public static AvDu Inst
        {
            get { return m_inst; }
        }
        public SavedData savedData;

        /// <summary>
        /// Constructeur du jeu.
        /// </summary>
        public AvDu()
        {
            // Assigned first so that anything created afterwards, including the screens and the
            // ContentManager in Initialize, can already reach AvDu.Inst.
            m_inst = this;
            Content.RootDirectory = "Content";
            m_graphics = new GraphicsDeviceManager(this);
            this.Components.Add(new GamerServicesComponent(this));

            // Full screen and the back-buffer size are requests the manager applies when it
            // creates the device; 1280x720 matches the frame size hard-coded in getDestRect.
            m_graphics.IsFullScreen = true;

                m_graphics.PreferredBackBufferWidth = 1280;
                m_graphics.PreferredBackBufferHeight = 720;
        }

        /// <summary>
        /// Initialisation du jeu.
        /// </summary>
        protected override void Initialize()
        {
            // Called before the loading below; the GraphicsDevice used for the SpriteBatch must
            // already exist at this point.
            base.Initialize();

            // The engine is built from the settings file first, because both the sound bank and
            // the wave bank are constructed against it.
            engine = new AudioEngine("Content\\Avalis.xgs");
            m_cueBank = new SoundBank(engine, @"Content\Sound Bank.xsb");
            m_bank = new WaveBank(engine, "Content\\Wave Bank.xwb");
            // The situations are loaded synchronously during start-up, and the Situations property
            // hands out this same list rather than a copy.
            m_situations = SaveEtLoad.Load();

            // Create a new SpriteBatch, which can be used to draw textures.
            m_spriteBatch = new SpriteBatch(GraphicsDevice);

            // Created before any screen is added; the first screen is only pushed at the end of
            // this method.
            ScreenManager = new ScreenManager();

            //Chargement des textures
            ContentManager cm = new ContentManager(AvDu.Inst.Services, "Content");
            this.texMenu = cm.Load<Texture2D>("Images\\SPLASHSCREEN_sans_items");
            this.texMenuFee1 = cm.Load<Texture2D>("Images\\curseurFEE_1");
            this.texMenuFee2 = cm.Load<Texture2D>("Images\\curseurFEE_2");

            this.texMenuItem_QuitEnabled = cm.Load<Texture2D>("Images\\QuitEnabled");
            this.texMenuItem_CreditsEnabled = cm.Load<Texture2D>("Images\\CreditsEnabled");
            this.texMenuItem_BestiaryEnabled = cm.Load<Texture2D>("Images\\BestiaryEnabled");
            this.texMenuItem_NewGameEnabled = cm.Load<Texture2D>("Images\\NewGameEnabled");
            this.texMenuItem_ContinueDisabled = cm.Load<Texture2D>("Images\\ContinueDisabled");
            this.texMenuItem_ContinueEnabled = cm.Load<Texture2D>("Images\\ContinueEnabled");
            this.texMenuItem_PurchaseEnabled = cm.Load<Texture2D>("Images\\PurchaseEnabled");

            this.texBlank = cm.Load<Texture2D>("Images\\blank");
            this.texCredits = cm.Load<Texture2D>("Images\\CREDITS");
            this.texBestiaryUnlock = cm.Load<Texture2D>("Images\\BestiaryUnlocked");
            this.texEcranAchat = cm.Load<Texture2D>("Images\\EcranAchat");

            this.texMenuItem_MoreGamesEnabled = cm.Load<Texture2D>("Images\\MoreGamesEnabled");
            this.texMenuItem_ExtraMenuEnabled = cm.Load<Texture2D>("Images\\ExtraMenuEnabled");

            //Chargement des sons
            this.sfx1 = cm.Load<SoundEffect>("Sons\\son1");
            this.sfx2 = cm.Load<SoundEffect>("Sons\\son2");
            this.sfx3 = cm.Load<SoundEffect>("Sons\\son3");
            this.sfx4 = cm.Load<SoundEffect>("Sons\\son4");
            this.sfx5 = cm.Load<SoundEffect>("Sons\\son5");
            this.sfx6 = cm.Load<SoundEffect>("Sons\\son6");

            //Chargement des musiques
            this.musMM = cm.Load<Song>("Sons\\mainmenu");
            this.mus1 = cm.Load<Song>("Sons\\musique1");
            this.mus2 = cm.Load<Song>("Sons\\musique2");
            this.mus3 = cm.Load<Song>("Sons\\musique3");
            this.mus4 = cm.Load<Song>("Sons\\musique4");

            // Added last, once every texture, sound and song field that a screen might read has
            // been assigned.
            ScreenManager.AddScreen(new IntroScreen(), PlayerIndex.One);
        }

        public List<Situation> Situations
        {
            get { return m_situations; }
        }
        public SpriteBatch SpriteBatch
        {
            get { return m_spriteBatch; }
        }

        /// <summary>
        /// Réinitialise le SpriteBatch afin que l'affichage n'en soit affecté.
        /// </summary>
        public void resetSpriteBatch()
        {
            // Libérer l'ancien SpriteBatch.
            m_spriteBatch.Dispose();
            // Callers should fetch AvDu.Inst.SpriteBatch each time they draw rather than keep a
            // reference, because the old object is disposed here and a new one replaces it.
            m_spriteBatch = null;

            // Créer un nouveau SpriteBatch.
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            // Pumped once per frame before the screens update, so XACT cues advance even when no
            // screen touches audio.
            engine.Update();

            ScreenManager.Update(gameTime);

            base.Update(gameTime);
        }


        /// <summary>
        /// Utilisé pour afficher tous les écrans du Screen Manager.
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            // Any exception from a screen's Draw is caught here, so that frame shows only what was
            // drawn before the exception; a new SpriteBatch replaces one the screen left begun.
            try
            {
                ScreenManager.Draw(gameTime);
            }
            catch (Exception) { resetSpriteBatch(); }
            // Runs even after a screen throws, so game components such as the gamer services one
            // still get their draw call.
            base.Draw(gameTime);
        }

        #region Gestion des sauvegardes sur cloud

        /// <summary>
        /// Plain accessors with no checks: whatever is assigned, null included, is stored and
        /// returned unchanged.
        /// </summary>
        public StorageContainer StorageContainer
        {
            get { return m_storageContainer; }
            set { m_storageContainer = value; }
        }
        public StorageDevice StorageDevice
        {
            get { return m_storageDevice; }
            set { m_storageDevice = value; }
        }
        public bool StorageDeviceDiscarded
        {
            get { return m_storageDeviceDiscarded; }
            set { m_storageDeviceDiscarded = value; }
        }

        #endregion

        public void PlayMusicIfNotAlreadyPlaying(string cueName)
        {

        }

        /// <summary>
        /// Compares cueName against fixed names with an exact, case-sensitive match; "musique2",
        /// for example, starts mus2 through MediaPlayer. An unknown name matches nothing and leaves
        /// the current song untouched.
        /// </summary>
        public void PlayMusic(string cueName)
        {
            if (cueName == "mainmenu") MediaPlayer.Play(this.musMM);
            if (cueName == "musique1") MediaPlayer.Play(this.mus1);
            if (cueName == "musique2") MediaPlayer.Play(this.mus2);
            if (cueName == "musique3") MediaPlayer.Play(this.mus3);
            if (cueName == "musique4") MediaPlayer.Play(this.mus4);
        }

        /// <summary>
        /// Joue le son passé en paramètre.
        /// </summary>
        /// <param name="cueName">Nom du son à jouer.</param>
        public void PlaySound(string cueName)
        {
            // Each Play call fires the effect and returns at once. Any exception is swallowed, so
            // a sound that fails to play fails silently, and an unrecognised name plays nothing.
            try
            {
                if (cueName == "son1") this.sfx1.Play();
                if (cueName == "son2") this.sfx2.Play();
                if (cueName == "son3") this.sfx3.Play();
                if (cueName == "son4") this.sfx4.Play();
                if (cueName == "son5") this.sfx5.Play();
                if (cueName == "son6") this.sfx6.Play();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Retourne une rectangle qui correspond au zoom appliqué.<br />
        /// Il sera utilisé pour les images.
        /// </summary>
        /// <returns></returns>
        public Rectangle getDestRect()
        {
            // The cast truncates toward zero. At a zoom of 1 this yields 1280 by 720, so the
            // rectangle is (0, 0, 1280, 720).
            int width = (int)(1280 * this.currentZoom);
            int height = (int)(720 * this.currentZoom);
            // An odd size is reduced by one so that halving the leftover margin below is exact.
            // For example, a width of 1151 becomes 1150, which gives x = (1280 - 1150) / 2 = 65.
            width -= (width % 2);
            height -= (height % 2);

            // Half of the unused margin goes on each side, which centres the scaled rectangle
            // inside the 1280x720 frame.
            return new Rectangle((1280 - width) / 2, (720 - height) / 2, width, height);
        }

    }
}
