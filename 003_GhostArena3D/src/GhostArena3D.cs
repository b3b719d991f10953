/*
 * Runs the game: the constructor configures graphics, loads the audio engine and banks, registers
 * switched-off input bindings, builds the difficulty settings and starts the screen stack with a
 * background and a main menu. Sign-in attaches a Player to the gamer's Tag, and the network
 * methods keep at most one system-link session, either hosted through CreateSession or joined by
 * index after SearchForGames. Update pumps the audio engine and the session each frame before the
 * components run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace GhostArena3D
{
    /// <summary>
    /// This is the main type for the game.
    /// </summary>
    public class GhostArena3D : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;
        InputSystem input;
        AudioEngine audio;
        WaveBank wavebank;
        SoundBank soundbank;
        DifficultySystem difficultySystem;
        NetworkSession networkSession;
        /// <summary>
        /// Filled by SearchForGames and disposed once JoinGame has joined or
        /// DestroyAvailableSessions is called, after which it is null again.
        /// </summary>
        AvailableNetworkSessionCollection availableSessions;

        public DifficultySystem Difficulty { get { return difficultySystem; } }
        public SoundBank SoundBank { get { return soundbank; } }

        public NetworkSession NetworkSession { get { return networkSession; } }
        public AvailableNetworkSessionCollection AvailableSessions { get { return availableSessions; } }

        /// <summary>
        /// Sets the difficulty level
        /// </summary>
        public void SetDifficulty(int difficulty)
        {
            difficultySystem.SetDifficulty(difficulty);
        }

        public GhostArena3D()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferMultiSampling = true;
            // MonoGame asks for 32 samples when it makes the window, more than GL drivers offer,
            // so the window could not be made; 4 samples are widely offered.
            graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
            graphics.PreferredBackBufferWidth = 1024;
            graphics.PreferredBackBufferHeight = 768;
            // With vertical sync off and a variable time step, Update and Draw run as often as
            // they can and each GameTime carries the real elapsed time, so frame-rate independence
            // rests on scaling by that time.
            graphics.SynchronizeWithVerticalRetrace = false;
            IsFixedTimeStep = false;

            Components.Add(new GamerServicesComponent(this));

            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);

            //audio sytems
            audio = new AudioEngine("Content/Sounds/GhostArenaGameAudio.xgs");
            wavebank = new WaveBank(audio, "Content/Sounds/Wave Bank.xwb");
            soundbank = new SoundBank(audio, "Content/Sounds/Sound Bank.xsb");

            input = new InputSystem(this);
            // The bindings start switched off; the IInputSystem service exposes Enable to turn
            // them on. Each action is registered with a null handler, to be attached later through
            // SetActionFunction under the exact name given here, such as "Move Foward".
            input.Enabled = false;
            input.AddAction("Move", Control.LeftStick, ActionType.Move, null);
            input.AddAction("Move Foward", Control.DPadUp, ActionType.MoveForward, null);
            input.AddAction("Move Backward", Control.DPadDown, ActionType.MoveBackward, null);
            input.AddAction("Move Left", Control.DPadLeft, ActionType.MoveLeft, null);
            input.AddAction("Move Right", Control.DPadRight, ActionType.MoveRight, null);
            input.AddAction("Fire", Control.RightTrigger, ActionType.Fire, null);
            input.AddAction("Rotate", Control.RightStick, ActionType.Rotate, null);
            Components.Add(input);
            // Registered under the interface type, so screens can fetch it from Game.Services
            // without knowing the InputSystem class.
            Services.AddService(typeof(IInputSystem), input);


            // Create the _difficulty settings
            difficultySystem = new DifficultySystem();

            // Create the screen manager component.
            screenManager = new ScreenManager(this, graphics);
            // Components with equal UpdateOrder update in the order they were added, so the input
            // system reads the devices before the screens run each frame.
            Components.Add(screenManager);

            // Activate the first screens.
            screenManager.AddScreen(new BackgroundScreen());
            // The stack is bottom first, so the main menu, added last, is topmost and takes input
            // over the background. The graphics device does not exist yet, so both screens load
            // their content later in ScreenManager.LoadContent.
            screenManager.AddScreen(new MainMenuScreen());
        }

        void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            // Each sign-in replaces the gamer's Tag with a fresh Player at zero health and score,
            // then copies in the profile picture and gamertag.
            e.Gamer.Tag = new Player();
            Player localPlayer = e.Gamer.Tag as Player;
            //grab this gamercard portrait
            GamerProfile profile = e.Gamer.GetProfile();
            localPlayer.GamerPic = profile.GamerPicture;
            localPlayer.GamerTag = e.Gamer.Gamertag;
        }

        /// <summary>
        /// Gets a player object associated with a signed-in profile
        /// </summary>
        public Player GetSignedInPlayer(PlayerIndex index)
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index)
                    return gamer.Tag as Player;
            }

            return null;
        }

        /// <summary>
        /// Creates our game session as a host
        /// </summary>
        public void CreateSession()
        {
            //destroy old session
            if (networkSession != null)
                DestroyNetworkSession();

            // System link, at most one local gamer and two gamers in total, no private slots and
            // no session properties.
            networkSession = NetworkSession.Create(NetworkSessionType.SystemLink, 1, 2, 0, null);
            networkSession.AllowHostMigration = false;
            networkSession.AllowJoinInProgress = false;
            networkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(NetworkSession_GamerJoined);
        }

        void NetworkSession_GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            //assign player values to the player class by using gamer tag
            if (!e.Gamer.IsLocal)
            {
                e.Gamer.Tag = new Player();
                Player player = e.Gamer.Tag as Player;

                player.GamerTag = e.Gamer.Gamertag;
            }
            else
            {
                // A local gamer reuses the Player attached at sign-in, found by gamertag, so its
                // picture carries over; a remote gamer gets a fresh Player with only the gamertag
                // set.
                e.Gamer.Tag = GetLocalPlayer(e.Gamer.Gamertag);
            }
        }

        /// <summary>
        /// Gets a player object that is local
        /// </summary>
        private Player GetLocalPlayer(string gamerTag)
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.Gamertag == gamerTag)
                    return gamer.Tag as Player;
            }

            return null;
        }

        public Player GetFirstNetworkPlayer()
        {
            // Needs at least one remote gamer in the session, since index 0 is read without a
            // check.
            if (networkSession == null)
                return null;

            //assume only one enemy
            return networkSession.RemoteGamers[0].Tag as Player;
        }

        public void DestroyNetworkSession()
        {
            if (networkSession != null)
            {
                networkSession.Dispose();
                networkSession = null;
            }
        }

        public void DestroyAvailableSessions()
        {
            if (availableSessions != null)
            {
                availableSessions.Dispose();
                availableSessions = null;
            }
        }

        public void SearchForGames()
        {
            availableSessions = NetworkSession.Find(NetworkSessionType.SystemLink, 1, null);
        }

        public void JoinGame(int game)
        {
            //destroy host game if applicable
            if (networkSession != null)
                DestroyNetworkSession();

            // SearchForGames must have run, and game must be a valid index into its results.
            networkSession = NetworkSession.Join(availableSessions[game]);
            networkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(NetworkSession_GamerJoined);
            // The search results are disposed here, so joining another game needs a fresh search.
            DestroyAvailableSessions();
        }

        /// <summary>
        /// Allows the game to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            //run cue engine event handler
            if(audio != null)
                audio.Update();

            // Pumping the session here raises its events, such as GamerJoined, inside the game's
            // own Update.
            if(networkSession != null)
                networkSession.Update();

            base.Update(gameTime);
        }

        /// <summary>
        /// Called when the game should draw itself.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }
    }
}
