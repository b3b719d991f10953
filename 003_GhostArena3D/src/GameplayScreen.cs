#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace GhostArena3D
{
    class GameplayScreen : GameScreen
    {
        #region Fields

        // Constants
        const float sendPacketAfter = 0.12f;    // 8 times a second.
        const float sessionTime = 180.0f;   // 3 minutes.

        const float timeBetweenShots = 0.2f;    // Eg, 0.2f = 300 rpm.

        // Networking.
        NetworkSession networkSession;
        PacketReader packetReader;
        PacketWriter packetWriter;
        float timeBetweenNetworkSends;

        // The main geometry of the game.
        ContentManager content = null;
        Model gameWorld = null;
        Matrix[] gameWorldTransforms;
        BoundingBox gameWorldCollisionBox;
        Random random = new Random();
        List<Spawn> spawnLocations = null;
        SpriteFont gameFont;
        HighScoreList highScoreList;
        Cue musicCue = null;
        GameType gameType;
        bool gameOver;

        // Game variables.
        int gameDifficultyLevel;
        int gameLevel;
        float gameTimeRemaining;
        float gameShotTime;
        float gameRespawnTime;
        float timeBetweenRespawn;
        float ghostSpeed;
        float ghostSpeedDelta;
        int ghostDamage;
        int pointsPerGhost;

        // The ghost.
        Model ghostModel = null;
        Matrix[] ghostWorldTransforms;
        List<Ghost> ghostEnemies = null;

        // The player.
        Player localPlayer = null;
        Player networkPlayer = null;
        bool localPlayerFired;
        bool localPlayerFireForNetwork;

        // The players camera view.
        Camera gameCam;
        float camMoveSpeed;
        float camTurnSpeed;

        // HUD
        Texture2D hudBorder = null;
        Texture2D crossHairDecal = null;
        FrameRateCounter hudFrameRate = null;
        Rectangle hudRect;
        Rectangle crossHairHudRect;
        Vector2 fpsHudPos;
        Vector2 scoreP1HudPos;
        Vector2 scoreP2HudPos;
        Vector2 levelHudPos;
        Vector2 timerHudPos;
        Vector2 healthHudPos;
        Vector2 p1GamerPicHudPos;
        Vector2 p2GamerPicHudPos;
        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen(int difficultyLevel, GameType type)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            gameDifficultyLevel = difficultyLevel;
            gameType = type;

            if (gameType != GameType.SINGLE_PLAYER)
            {
                // Make packet readers and writers for network sessions.
                packetReader = new PacketReader();
                packetWriter = new PacketWriter();
            }

            // Start the network send timer.
            timeBetweenNetworkSends = sendPacketAfter;

            // Client skips the difficulty setup since the host runs the game play.
            if (gameType == GameType.MULTI_PLAYER_CLIENT)
            {
                // -1 tells InitializeGamePlayVariables to skip difficulty setup, leaving the ghost
                // values at zero on the client.
                gameDifficultyLevel = -1;
            }
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            if (gameType != GameType.SINGLE_PLAYER)
                networkSession = ((GhostArena3D)ScreenManager.Game).NetworkSession;

            highScoreList = new HighScoreList();
            highScoreList.Load();

            InitializeGamePlayVariables();
            InitializeHUD();
            InitializeGameWorld();
            InitializeGameActors();


            // Create and configure level input.
            IInputSystem input = (IInputSystem)ScreenManager.Game.Services.GetService(typeof(IInputSystem));

            input.SetActionFunction("Move", Move);
            input.SetActionFunction("Move Foward", MoveForward);
            input.SetActionFunction("Move Backward", MoveBackward);
            input.SetActionFunction("Move Left", MoveLeft);
            input.SetActionFunction("Move Right", MoveRight);
            input.SetActionFunction("Fire", Fire);
            input.SetActionFunction("Rotate", Rotate);

            input.Enable();

            // Get background music.
            musicCue = ((GhostArena3D)ScreenManager.Game).SoundBank.GetCue("title");
            if (!musicCue.IsPlaying) musicCue.Play();

            // Loading can take a while; resetting stops the first Update from getting one large
            // elapsed time.
            ScreenManager.Game.ResetElapsedTime();  // Avoids time-jitters
        }

        public void InitializeGamePlayVariables()
        {
            // Check for constructor game difficulty setting not -1
            if (gameDifficultyLevel != -1)
            {
                // Pick game play variable value based on difficuly setting.
                ((GhostArena3D)ScreenManager.Game).SetDifficulty(gameDifficultyLevel);

                // Set values according to difficulty settings.
                ghostSpeed = ((GhostArena3D)ScreenManager.Game).Difficulty.GhostSpeed;
                ghostDamage = ((GhostArena3D)ScreenManager.Game).Difficulty.HealthDrain;
                pointsPerGhost = ((GhostArena3D)ScreenManager.Game).Difficulty.GhostScore;
                timeBetweenRespawn = ((GhostArena3D)ScreenManager.Game).Difficulty.GhostSpawnTime;
            }

            // Each level adds this much ghost speed: starting at 60, level 3 runs at 90.
            ghostSpeedDelta = 15.0f;
            gameOver = false;
            gameLevel = 1;
            gameTimeRemaining = sessionTime;
            // The first respawn waits a full interval.
            gameRespawnTime = timeBetweenRespawn;
            gameShotTime = 0.0f;

            spawnLocations = content.Load<List<Spawn>>(@"Levels/Level1/Level1Spawns");
        }

        public void InitializeHUD()
        {
            hudBorder = content.Load<Texture2D>(@"Images/black");
            crossHairDecal = content.Load<Texture2D>(@"Images/crosshair");

            // Setup border.
            int vpWidth = ScreenManager.GraphicsDevice.Viewport.Width;
            int vpHeight = ScreenManager.GraphicsDevice.Viewport.Height;

            // Set the header percentage of screen width
            float hudTopWidthPercentage = 1.0f;
            Vector2 hudUpperAreaTopCorner = Vector2.Zero;
            Vector2 hudUpperAreaBottomCorner = new Vector2(vpWidth, vpHeight);

            // At 1.0 the offsets are zero and the HUD strip spans the full viewport width.
            int hudTopAreaWidthOffset = (int)(vpWidth * ((1.0f - hudTopWidthPercentage) / 2.0f));
            int hudTopAreaHeightOffset = (int)(vpHeight * ((1.0f - hudTopWidthPercentage) / 2.0f));

            hudUpperAreaTopCorner.X += hudTopAreaWidthOffset;
            hudUpperAreaTopCorner.Y += hudTopAreaHeightOffset;

            hudUpperAreaBottomCorner.X -= hudTopAreaWidthOffset + hudUpperAreaTopCorner.X;
            hudUpperAreaBottomCorner.Y -= hudTopAreaHeightOffset + hudUpperAreaTopCorner.Y;

            // The strip is the top tenth of the viewport: a 720-pixel-high screen gives a 72-pixel
            // strip.
            hudRect = new Rectangle((int)hudUpperAreaTopCorner.X, (int)hudUpperAreaTopCorner.Y, (int)hudUpperAreaBottomCorner.X, (int)(hudUpperAreaBottomCorner.Y * 0.1f));

            fpsHudPos = hudUpperAreaTopCorner;
            fpsHudPos.X += hudUpperAreaBottomCorner.X * 0.05f;
            fpsHudPos.Y += hudUpperAreaBottomCorner.Y * 0.01f;

            levelHudPos = hudUpperAreaTopCorner;
            levelHudPos.X += hudUpperAreaBottomCorner.X * 0.05f;
            levelHudPos.Y += hudUpperAreaBottomCorner.Y * 0.04f;

            timerHudPos = hudUpperAreaTopCorner;
            timerHudPos.X += hudUpperAreaBottomCorner.X * 0.85f;
            timerHudPos.Y += hudUpperAreaBottomCorner.Y * 0.04f;

            healthHudPos = hudUpperAreaTopCorner;
            healthHudPos.X += hudUpperAreaBottomCorner.X * 0.85f;
            healthHudPos.Y += hudUpperAreaBottomCorner.Y * 0.01f;

            scoreP1HudPos = hudUpperAreaTopCorner;
            scoreP1HudPos.X += hudUpperAreaBottomCorner.X * 0.3f;
            scoreP1HudPos.Y += hudUpperAreaBottomCorner.Y * 0.04f;

            p1GamerPicHudPos = hudUpperAreaTopCorner;
            p1GamerPicHudPos.X += hudUpperAreaBottomCorner.X * 0.2f;
            p1GamerPicHudPos.Y += hudUpperAreaBottomCorner.Y * 0.01f;

            scoreP2HudPos = hudUpperAreaTopCorner;
            scoreP2HudPos.X += hudUpperAreaBottomCorner.X * 0.7f;
            scoreP2HudPos.Y += hudUpperAreaBottomCorner.Y * 0.04f;

            p2GamerPicHudPos = hudUpperAreaTopCorner;
            p2GamerPicHudPos.X += hudUpperAreaBottomCorner.X * 0.6f;
            p2GamerPicHudPos.Y += hudUpperAreaBottomCorner.Y * 0.01f;

            // Set the size of the crosshair decal
            crossHairHudRect = new Rectangle((vpWidth / 2 - crossHairDecal.Width / 2), (vpHeight / 2 - crossHairDecal.Height / 2), crossHairDecal.Width, crossHairDecal.Height);

            // Create a new FrameRateCounter.
            hudFrameRate = new FrameRateCounter(ScreenManager.Game, fpsHudPos);

            // Add it to the components.
            ScreenManager.Game.Components.Add(hudFrameRate);
        }

        public void InitializeGameWorld()
        {
            // Load the font used to draw maze text.
            gameFont = content.Load<SpriteFont>(@"Fonts/data");

            // Load model and get/configure transforms.
            gameWorld = content.Load<Model>(@"Levels/Level1/Level1");
            gameWorldTransforms = new Matrix[gameWorld.Bones.Count];

            // Configure collision points
            Vector3 topLeft = new Vector3(-600, 0, -600);
            // Movement must keep the player sphere touching this box; see Move.
            Vector3 bottomRight = new Vector3(600, 216, 600);
            gameWorldCollisionBox = new BoundingBox(topLeft, bottomRight);
        }

        public void InitializeGameActors()
        {
            // Create world location vectors.
            Vector3 hostSpawnPos = new Vector3(200, 75, 0);
            Vector3 clientSpawnPos = new Vector3(-200, 75, 0);

            // Reset the local fire flag.
            localPlayerFired = false;

            // Initialize players
            localPlayer = ((GhostArena3D)ScreenManager.Game).GetSignedInPlayer(PlayerIndex.One);
            localPlayer.Score = 0;
            localPlayer.Health = 100;

            // Configure local players view.
            if (gameType != GameType.MULTI_PLAYER_CLIENT)
            {
                localPlayer.SetCollisionCenter(hostSpawnPos);
                gameCam = new Camera(hostSpawnPos, hostSpawnPos + Vector3.UnitZ, Vector3.UnitY);
            }
            else
            {
                localPlayer.SetCollisionCenter(clientSpawnPos);
                gameCam = new Camera(clientSpawnPos, clientSpawnPos + Vector3.UnitZ, Vector3.UnitY);
            }

            if (gameType != GameType.SINGLE_PLAYER)
            {
                // The local player is placed on one side and the other player on the mirrored
                // side, so each machine agrees on who stands where.
                networkPlayer = ((GhostArena3D)ScreenManager.Game).GetFirstNetworkPlayer();
                networkPlayer.Score = 0;
                networkPlayer.Health = 100;

                // Configure networy players view.
                if (gameType != GameType.MULTI_PLAYER_CLIENT)
                {
                    networkPlayer.SetCollisionCenter(clientSpawnPos);
                }
                else
                {
                    networkPlayer.SetCollisionCenter(hostSpawnPos);
                }

            }
            // Load model and get/configure transforms.
            ghostModel = content.Load<Model>(@"Models/ghost");
            ghostWorldTransforms = new Matrix[ghostModel.Bones.Count];

            // Set the collision parameters of the ghost model
            float ghostBoundRadius = ghostModel.Meshes[0].BoundingSphere.Radius;

            // Create multiple ghosts.
            ghostEnemies = new List<Ghost>();
            // The ghost count is fixed at four and both ends of the network rely on that count.
            ghostEnemies.Add(new Ghost(Vector3.Zero, -Vector3.UnitZ, ghostBoundRadius));
            ghostEnemies.Add(new Ghost(Vector3.Zero, -Vector3.UnitZ, ghostBoundRadius));
            ghostEnemies.Add(new Ghost(Vector3.Zero, -Vector3.UnitZ, ghostBoundRadius));
            ghostEnemies.Add(new Ghost(Vector3.Zero, -Vector3.UnitZ, ghostBoundRadius));
        }
        #endregion

        #region Unloading
        public override void UnloadContent()
        {
            // Shut down the music.
            if (musicCue != null) musicCue.Stop(AudioStopOptions.Immediate);

            // Unload / Remove FrameRateCounter DrawableGameComponent
            ScreenManager.Game.Components.Remove(hudFrameRate);

            content.Unload();
        }
        #endregion

        #region Game Play
        public void OnLevelChange()
        {
            gameTimeRemaining = sessionTime;    // Reset timer.
            gameLevel++;
            ghostSpeed += ghostSpeedDelta;
        }

        public void OnGameOver()
        {
            string message;

            // Determine player score(s)
            if (gameType == GameType.SINGLE_PLAYER)
            {
                message = "Game Over.  Final score: " + localPlayer.Score;
            }
            else
            {
                // Each machine compares from its own view, so one player sees a win and the other
                // a loss.
                if (localPlayer.Score > networkPlayer.Score)
                {
                    message = "You Win! " + localPlayer.Score;
                    message += " to " + networkPlayer.Score;
                }
                else if (localPlayer.Score < networkPlayer.Score)
                {
                    message = "You Lose " + networkPlayer.Score;
                    message += " to " + localPlayer.Score;
                }
                else
                {
                    message = "The Game is a Tie!";
                }
            }
            // Pop up dialog box with score and OK button.
            MessageBoxScreen messageBox = new MessageBoxScreen(message);

            messageBox.Accepted += GameOverMessageBoxAccepted;

            ScreenManager.AddScreen(messageBox);

            // If we are hosting then we can close the session now
            if (networkSession != null)
            {
                if (networkSession.IsHost)
                    networkSession.EndGame();
            }
        }

        void GameOverMessageBoxAccepted(object sender, EventArgs e)
        {
            // Save score.
            highScoreList.AddScore(new HighScore(DateTime.Now.ToShortDateString(), gameLevel, localPlayer.Score));
            highScoreList.Save();

            // Either go to main menu or game lobby.
            if (gameType == GameType.SINGLE_PLAYER)
            {
                LoadingScreen.Load(ScreenManager, true, new GameScreen[] {
					new BackgroundScreen(),
					new MainMenuScreen()
				});
            }
            else // If Mult
            {
                LoadingScreen.Load(ScreenManager, true, new GameScreen[] {
                    new BackgroundScreen(),
                    new MainMenuScreen(),
                    new GameLobbyScreen(gameDifficultyLevel, gameType, true)
                });
            }
        }

        public Vector3 GetRandomSpawnLocation()
        {
            // Select spawn point at random.
            int spawnID = random.Next(0, spawnLocations.Count);
            return spawnLocations[spawnID].SpawnPosition;
        }
        #endregion

        #region Network Updating
        void UpdateNetworkAsClient(bool send)
        {
            // Either send or recieve data
            foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
            {
                // Receive network packets.
                while (gamer.IsDataAvailable)
                {
                    NetworkGamer sender;

                    // Read a single network packet into packetReader object.
                    gamer.ReceiveData(packetReader, out sender);

                    if (!sender.IsLocal)
                    {
                        // Read player data.
                        gameLevel = packetReader.ReadInt32();
                        gameTimeRemaining = packetReader.ReadSingle();
                        bool fireLaser = packetReader.ReadBoolean();
                        networkPlayer.Health = packetReader.ReadInt32();
                        networkPlayer.Score = packetReader.ReadInt32();
                        localPlayer.Health = packetReader.ReadInt32();
                        localPlayer.Score = packetReader.ReadInt32();

                        // Read network ghosts.
                        foreach (Ghost ghost in ghostEnemies)
                        {
                            // Assumes both sides hold the same number of ghosts in the same order;
                            // with a different count the reads run past the packet or leave data
                            // unread.
                            ghost.Alive = packetReader.ReadBoolean();
                            ghost.Position = packetReader.ReadVector3();
                            ghost.Target = packetReader.ReadVector3();
                            // The client never runs UpdateGhosts, so the draw matrix must be
                            // rebuilt here from the received position and target or ghosts would
                            // draw at stale spots.
                            ghost.UpdateFinalMatrix();
                        }

                        // If the firing flag is set, make the network laser sound.
                        if (fireLaser)
                            ((GhostArena3D)ScreenManager.Game).SoundBank.PlayCue("zap");
                    }
                }

                // Send Network Packets.
                if (send)
                {
                    // Send player data.
                    // Get players view position and direction.
                    Vector3 p = gameCam.Position;
                    // Facing is sent as a unit vector so the host can build its shot Ray from it
                    // without rescaling.
                    Vector3 d = gameCam.LookAt - p;
                    d.Normalize();

                    // Write packet data.
                    packetWriter.Write(localPlayerFireForNetwork);
                    packetWriter.Write(p);
                    packetWriter.Write(d);

                    // Send our position data to the remote players.
                    gamer.SendData(packetWriter, SendDataOptions.None);
                }
            }

            // Reset to false flag when firing
            if (send)
                localPlayerFireForNetwork = false;
        }

        void UpdateNetworkAsHost(bool send)
        {
            // Receive and send network packets.
            foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
            {
                // Receive network packets.
                while (gamer.IsDataAvailable)
                {
                    NetworkGamer sender;

                    // Read a single network packet into packetReader object.
                    gamer.ReceiveData(packetReader, out sender);

                    if (!sender.IsLocal)
                    {
                        // Read networkPlayer position and direction.
                        bool fireLaser = packetReader.ReadBoolean();
                        Vector3 networkPosition = packetReader.ReadVector3();
                        Vector3 networkFacingDireaction = packetReader.ReadVector3();

                        // Update the network player's position.
                        networkPlayer.SetCollisionCenter(networkPosition);
                        if (fireLaser)
                        {
                            ((GhostArena3D)ScreenManager.Game).SoundBank.PlayCue("zap");
                            // The host decides hits for both players; the client only reports that
                            // it fired and where it looked.
                            ShootAtGhost(networkPlayer, new Ray(networkPosition, networkFacingDireaction));
                        }
                    }
                }

                // Send Network Packets.
                if (send)
                {
                    // Write sync data.
                    packetWriter.Write(gameLevel);
                    packetWriter.Write(gameTimeRemaining);
                    packetWriter.Write(localPlayerFireForNetwork);
                    packetWriter.Write(localPlayer.Health);
                    packetWriter.Write(localPlayer.Score);
                    packetWriter.Write(networkPlayer.Health);
                    packetWriter.Write(networkPlayer.Score);

                    // Write ghosts data.
                    foreach (Ghost ghost in ghostEnemies)
                    {
                        packetWriter.Write(ghost.Alive);
                        packetWriter.Write(ghost.Position);
                        packetWriter.Write(ghost.Target);
                    }

                    // Send our position data to the remote players.
                    gamer.SendData(packetWriter, SendDataOptions.None);
                }
            }

            // Reset to false flag when firing
            if (send)
                localPlayerFireForNetwork = false;
        }
		#endregion

		#region Update and Draw
		/// <summary>
		/// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus,
			bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update FrameRateCounter parameters.
            hudFrameRate.Update(gameTime);

            // Set local movement times
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            camMoveSpeed = 75.0f * elapsed;     // Move cam about a quarter view in one second.
            camTurnSpeed = 3.0f * elapsed;

            // Both timers run down every frame, even when the game is inactive or paused, so the
            // send rate and shot cooldown keep going.
            timeBetweenNetworkSends -= elapsed;
            gameShotTime -= elapsed;

            bool shouldSendNetworkPacket = false;

            // Should we send a network packet in this update?
            if (timeBetweenNetworkSends <= 0.0f)
            {
                timeBetweenNetworkSends = sendPacketAfter;
                shouldSendNetworkPacket = true;
            }

            // Network games only.
            if (gameType != GameType.SINGLE_PLAYER)
            {
                // End the game when the session is no longer playing.
                if (networkSession.SessionState != NetworkSessionState.Playing)
                    gameOver = true;
            }

            // Local copy of data if playing client.
            if (gameType == GameType.MULTI_PLAYER_CLIENT)
            {
                // Network send and receive as client.
                UpdateNetworkAsClient(shouldSendNetworkPacket);
            }
            else // If network host or single player then run the game play
            {
                // Network send and receive as host.
                if (gameType != GameType.SINGLE_PLAYER)
                    UpdateNetworkAsHost(shouldSendNetworkPacket);

                // Is the view for each client active
                bool isActive = true;

                // Single player checks for screen inactive
                if (gameType == GameType.SINGLE_PLAYER)
                    if (!IsActive)
                        isActive = false;

                // Only work on game updates if view is active and game is not over.
                if (isActive && !gameOver)
                {
                    // Update game play time and timers.
                    gameTimeRemaining -= elapsed;
                    gameRespawnTime -= elapsed;

                    // Level change occures when timer reaches zero.
                    if (gameTimeRemaining <= 0.0f) OnLevelChange();

                    if (localPlayer.Health <= 0)
                        gameOver = true;

                    if (gameType != GameType.SINGLE_PLAYER)
                    {
                        if (networkPlayer.Health <= 0)
                            gameOver = true;
                    }

                    // If the local player fired, shoot along the camera's view.
                    if (localPlayerFired == true)
                    {
                        Ray laserRay = new Ray();
                        laserRay.Position = gameCam.Position;
                        laserRay.Direction = Vector3.Normalize(gameCam.LookAt - gameCam.Position);
                        ShootAtGhost(localPlayer, laserRay);

                        // Clearing the flag makes each Fire call score at most once.
                        localPlayerFired = false; // Reset to allow for more fire events
                    }

                    // No need to update if game over
                    if (!gameOver)
                    {
                        // Update ghost Transforms.
                        UpdateGhosts(elapsed);

                        // Ghost player collisions.
                        PlayerGhostCollision();
                    }
                }
            }

            // Play dying sound and show the game over message screen.
            if (IsActive && gameOver)
            {
                ((GhostArena3D)ScreenManager.Game).SoundBank.PlayCue("dying");
                OnGameOver();
            }
		}

        public void ShootAtGhost(Player player, Ray ray)
        {
            // Treat this ray as if it were a gun shot to kill a ghost
            foreach (Ghost ghost in ghostEnemies)
            {
                // Shoot at only living ghosts.
                if (ghost.Alive)
                {
                    // One ray can pass through several ghosts in a line, and each one hit scores.
                    if (ray.Intersects(ghost.CollisionSphere).HasValue)
                    {
                        // If a ghost is "hit" by gun then remove and add to player score.
                        player.Score += pointsPerGhost;
                        ghost.Alive = false;
                    }
                }
            }
        }

        public void UpdateGhosts(float time)
        {
            // Respawn a dead ghost on the field every so many seconds.
            if (gameRespawnTime <= 0.0f)
            {
                // Timer resets even when every ghost is alive, so a dead ghost can wait up to a
                // full interval before it comes back.
                gameRespawnTime = timeBetweenRespawn;

                // Look aroud for "dead" ghost and respawn it once.
                foreach (Ghost ghost in ghostEnemies)
                {
                    if (!ghost.Alive)
                    {
                        ghost.Alive = true;
                        ghost.Position = GetRandomSpawnLocation();
                        ((GhostArena3D)ScreenManager.Game).SoundBank.PlayCue("wail");
                        // At most one ghost returns per interval.
                        break;
                    }
                }
            }

            // Update ghost positions.
            foreach (Ghost ghost in ghostEnemies)
            {
                if (ghost.Alive)
                {
                    Vector3 target;

                    // Single player players camera transforms; otherwise use the player (closest to ghost).
                    if (gameType == GameType.SINGLE_PLAYER)
                    {
                        target = gameCam.Position;
                    }
                    else
                    {
                        Vector3 nwt = networkPlayer.CollisionSphere.Center;

                        // Chase players camera transforms closests to ghost.
                        float ldt = Vector3.Distance(gameCam.Position, ghost.Position);
                        float ndt = Vector3.Distance(nwt, ghost.Position);
                        // On a tie the network player is chased.
                        if (ldt < ndt)
                            target = gameCam.Position;
                        else
                            target = nwt;
                    }

                    // Move ghost towards target.
                    Vector3 direction = target - ghost.Position;
                    // If the ghost sits exactly on its target, direction is zero and normalizing
                    // gives NaN; collision normally kills the ghost before that.
                    direction.Normalize();
                    // Step scales with frame time: at speed 60 and 0.016 s a ghost moves about
                    // 0.96 units.
                    ghost.Move(direction, ghostSpeed * time);
                    ghost.Target = target;

                    // Update Transformation for ghosts.
                    ghost.UpdateFinalMatrix();
                }
            }
        }

        public void PlayerGhostCollision()
        {
            // Subtract life per ghost player collsion
            foreach (Ghost ghost in ghostEnemies)
            {
                if (ghost.Alive)
                {
                    // Update ghost on follow player collision.
                    if (ghost.CollisionSphere.Intersects(localPlayer.CollisionSphere))
                    {
                        // Kill ghost and take life off local player.
                        ghost.Alive = false;
                        // One ghost costs one hit of ghostDamage and dies on contact, so it cannot
                        // drain health over several frames.
                        localPlayer.Health -= ghostDamage;
                        // Health is clamped at 0 so the HUD never shows a negative armor value.
                        if (localPlayer.Health < 0) localPlayer.Health = 0; 
                    }
                    if (gameType != GameType.SINGLE_PLAYER)
                    {
                        // Update ghost on network palyer collision.
                        if (ghost.CollisionSphere.Intersects(networkPlayer.CollisionSphere))
                        {
                            // Kill ghost and take life off the network player.
                            ghost.Alive = false;
                            networkPlayer.Health -= ghostDamage;
                            if (networkPlayer.Health < 0) networkPlayer.Health = 0; 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the game world, the ghosts and the HUD.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Spritebatch default sets up our Renderstate to a non-default settings, so we need to reset
            // the Renderstate to our default 3D settings or the spritemapping is all broken from the 3D world.
            ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;

            // Set default shader state for sampler 0.
            ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.AnisotropicWrap;

            // Set up game environment render loop.
            gameWorld.CopyAbsoluteBoneTransformsTo(gameWorldTransforms);
            foreach (ModelMesh mm in gameWorld.Meshes)
            {
                foreach (BasicEffect be in mm.Effects)
                {
                    // Set the quad's transforms.
                    be.World = gameWorldTransforms[mm.ParentBone.Index];
                    be.View = gameCam.LookAtMatrix;
                    be.Projection = gameCam.ProjectionMatrix;
                }
                // Draw the whole object at once, since all of the states are set.
                mm.Draw();
            }

            // Draw ghost at it's location 0.
            ghostModel.CopyAbsoluteBoneTransformsTo(ghostWorldTransforms);
            foreach (Ghost ghost in ghostEnemies)
            {
                if (ghost.Alive)
                    DrawActor(ghostModel, ghostWorldTransforms, ghost.Transformation);
            }

            // Draw hud stuff to the screen.
            DrawHUD();

            // Fades the finished frame while the screen transitions on or off.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        public void DrawActor(Model model, Matrix[] transforms, Matrix location)
        {
            foreach (ModelMesh mm in model.Meshes)
            {
                foreach (BasicEffect be in mm.Effects)
                {
                    // Set the quad's transforms/
                    be.World = transforms[mm.ParentBone.Index] * location;
                    be.View = gameCam.LookAtMatrix;
                    be.Projection = gameCam.ProjectionMatrix;
                }
                // Draw the whole object at once, since all of the states are set.
                mm.Draw();
            }
        }

        public void DrawHUD()
        {
            // Start spite bactch to write to the screen.
            ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Find the size of the game window
            int vpWidth = ScreenManager.GraphicsDevice.Viewport.Width;
            int vpHeight = ScreenManager.GraphicsDevice.Viewport.Height;

            // Draw border
            ScreenManager.SpriteBatch.Draw(hudBorder, hudRect, Color.Black);

            // Draw CrossHair
            ScreenManager.SpriteBatch.Draw(crossHairDecal, crossHairHudRect, Color.Red);

            //Draw player scores.
            string playerScore;
            Rectangle gamePicRect;

            if (localPlayer.GamerPic != null)
            {
                gamePicRect = new Rectangle((int)p1GamerPicHudPos.X, (int)p1GamerPicHudPos.Y, localPlayer.GamerPic.Width, localPlayer.GamerPic.Height);
                ScreenManager.SpriteBatch.Draw(localPlayer.GamerPic, gamePicRect, Color.White);
            }

            playerScore = "score: " + localPlayer.Score;
            gameFont.MeasureString(playerScore);
            ScreenManager.SpriteBatch.DrawString(gameFont, playerScore, scoreP1HudPos, Color.White);

            if (networkPlayer != null)
            {
                if (networkPlayer.GamerPic != null)
                {
                    gamePicRect = new Rectangle((int)p2GamerPicHudPos.X, (int)p2GamerPicHudPos.Y, networkPlayer.GamerPic.Width, networkPlayer.GamerPic.Height);
                    ScreenManager.SpriteBatch.Draw(networkPlayer.GamerPic, gamePicRect, Color.White);
                }

                playerScore = "score: " + networkPlayer.Score;
                gameFont.MeasureString(playerScore);
                ScreenManager.SpriteBatch.DrawString(gameFont, playerScore, scoreP2HudPos, Color.White);
            }

            string playerLives;

            // Draw level number.
            playerLives = "level: " + gameLevel;
            ScreenManager.SpriteBatch.DrawString(gameFont, playerLives, levelHudPos, Color.White);

            // Draw player health.
            playerLives = "armor: " + localPlayer.Health;
            ScreenManager.SpriteBatch.DrawString(gameFont, playerLives, healthHudPos, Color.White);

            // Draw game time.
            string timeUnitsMinutes = ((int)gameTimeRemaining >= 60) ? ((int)(gameTimeRemaining / 60)).ToString() : "";
            ScreenManager.SpriteBatch.DrawString(gameFont, "Time: " + timeUnitsMinutes + ":" + ((int)(gameTimeRemaining % 60)).ToString("00"), timerHudPos, Color.White);


            // End spite bactch operations.
            ScreenManager.SpriteBatch.End();
        }
        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Check for any of the level-exiting input.
            if (input.PauseGame)
            {
                // Pause screen.
                ScreenManager.AddScreen(new PauseMenuScreen());
            }
        }

        void Move(object value, GameTime gameTime)
        {
            // Local copied values
            Vector2 sign;
            Vector3 oldCamPos, oldCamAt;

            // Every move input is ignored while a pause screen or message box has focus.
            if (!IsActive) return;

            // Find camera old position and screen move status.
            sign = (Vector2)value;
            oldCamPos = gameCam.Position;
            oldCamAt = gameCam.LookAt;

            // Determine if we are moving left or right and move only the needed amount.
            if (sign.X < 0)
            {
                gameCam.MoveLeftXZ(sign.X * -1.0f * camMoveSpeed);
            }
            else if (sign.X > 0)
            {
                gameCam.MoveRightXZ(sign.X * camMoveSpeed);
            }

            if (sign.Y < 0)
            {
                gameCam.MoveBackwardXZ(sign.Y * -1.0f * camMoveSpeed);
            }
            else if (sign.Y > 0)
            {
                gameCam.MoveForwardXZ(sign.Y * camMoveSpeed);
            }

            localPlayer.SetCollisionCenter(gameCam.Position);

            // The move is undone when the player's sphere no longer touches the level box, so the
            // player cannot leave the 1200-by-1200 floor area.
            if (!gameWorldCollisionBox.Intersects(localPlayer.CollisionSphere))
            {
                // LookAt is restored together with Position so the view direction does not change
                // when a move is rejected.
                gameCam.Position = oldCamPos;
                gameCam.LookAt = oldCamAt;
            }
        }
        void MoveForward(object value, GameTime gameTime)
        {
            // Local copied values
            Vector3 oldCamPos, oldCamAt;

            if (!IsActive) return;

            if (value != null)
            {
                if (((ButtonState)value) == ButtonState.Pressed)
                {
                    // Find camera old position and screen move status.
                    oldCamPos = gameCam.Position;
                    oldCamAt = gameCam.LookAt;

                    gameCam.MoveForwardXZ(camMoveSpeed);
                    localPlayer.SetCollisionCenter(gameCam.Position);

                    if (!gameWorldCollisionBox.Intersects(localPlayer.CollisionSphere))
                    {
                        gameCam.Position = oldCamPos;
                        gameCam.LookAt = oldCamAt;
                    }
                }
            }
        }
        void MoveBackward(object value, GameTime gameTime)
        {
            // Local copied values
            Vector3 oldCamPos, oldCamAt;

            if (!IsActive) return;

            if (value != null)
            {
                if (((ButtonState)value) == ButtonState.Pressed)
                {
                    // Find camera old position and screen move status.
                    oldCamPos = gameCam.Position;
                    oldCamAt = gameCam.LookAt;

                    gameCam.MoveBackwardXZ(camMoveSpeed);
                    localPlayer.SetCollisionCenter(gameCam.Position);

                    if (!gameWorldCollisionBox.Intersects(localPlayer.CollisionSphere))
                    {
                        gameCam.Position = oldCamPos;
                        gameCam.LookAt = oldCamAt;
                    }
                }
            }
        }

        void MoveLeft(object value, GameTime gameTime)
        {
            // Local copied values
            Vector3 oldCamPos, oldCamAt;

            if (!IsActive) return;

            if (value != null)
            {
                if (((ButtonState)value) == ButtonState.Pressed)
                {
                    // Find camera old position and screen move status.
                    oldCamPos = gameCam.Position;
                    oldCamAt = gameCam.LookAt;

                    gameCam.MoveLeftXZ(camMoveSpeed);
                    localPlayer.SetCollisionCenter(gameCam.Position);
                    if (!gameWorldCollisionBox.Intersects(localPlayer.CollisionSphere))
                    {
                        gameCam.Position = oldCamPos;
                        gameCam.LookAt = oldCamAt;
                    }
                }
            }
        }
        void MoveRight(object value, GameTime gameTime)
        {
            // Local copied values
            Vector3 oldCamPos, oldCamAt;

            if (!IsActive) return;

            if (value != null)
            {
                if (((ButtonState)value) == ButtonState.Pressed)
                {
                    // Find camera old position and screen move status.
                    oldCamPos = gameCam.Position;
                    oldCamAt = gameCam.LookAt;

                    gameCam.MoveRightXZ(camMoveSpeed);
                    localPlayer.SetCollisionCenter(gameCam.Position);
                    if (!gameWorldCollisionBox.Intersects(localPlayer.CollisionSphere))
                    {
                        gameCam.Position = oldCamPos;
                        gameCam.LookAt = oldCamAt;
                    }
                }
            }
        }

        void Rotate(object value, GameTime gameTime)
        {
            // Local copied values
            Vector2 rotate;

            if (!IsActive) return;

            // Rotate the camera by the input amount.
            if (value != null)
            {
                rotate = (Vector2)value;
                rotate *= camTurnSpeed;
                gameCam.RotateCamera(rotate);
            }
        }

        void Fire(object value, GameTime gameTime)
        {
            // Cleared first, so a call that is ignored (inactive screen or cooldown) never leaves
            // an earlier shot waiting.
            localPlayerFired = false; // Reset

            if (!IsActive) return;

            // Only if second-round timer is up.
            if (gameShotTime > 0.0f) return;
            gameShotTime = timeBetweenShots;

            // Play laser sound
            ((GhostArena3D)ScreenManager.Game).SoundBank.PlayCue("zap");

            // Set local and network flags.
            localPlayerFired = true;
            // This flag is separate from localPlayerFired because Update clears that one each
            // frame, while this one must wait for the next network send.
            localPlayerFireForNetwork = true;
        }
		#endregion
	}
}
