/*
 * Runs GhostArena3D's difficulty, menu input, action mapping, high scores, spawn loading, camera,
 * ghost, shooting and screen transitions without a window. Input is built as KeyboardState and
 * GamePadState values and passed straight to HandleInput or InputSystem.Update, and private fields
 * are set by reflection where a screen would fill them while loading content. The storage tests
 * call SaveRoot first so that Settings.SaveRoot, read from XNA_SAVE_ROOT on every access, points
 * at a fresh temporary folder for each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using GhostArena3D;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 003's jobs through its own code, where that runs without a window.
    /// </summary>
    public class GhostArena3DTests
    {
        /// <summary>
        /// A menu that records what its input did.
        /// </summary>
        class RecordingMenu : MenuScreen
        {
            /// <summary>
            /// Records each select and cancel in order, so one assertion can check the whole
            /// sequence.
            /// </summary>
            public List<string> Calls = new List<string>();

            public RecordingMenu() : base("Test")
            {
                // Three entries, indices 0 to 2, so moving up from the first wraps to 2.
                MenuEntries.Add(new MenuEntry("A"));
                MenuEntries.Add(new MenuEntry("B"));
                MenuEntries.Add(new MenuEntry("C"));
            }

            protected override void OnSelectEntry(int entryIndex) { Calls.Add("select " + entryIndex); }
            protected override void OnCancel() { Calls.Add("cancel"); }
        }

        class TimedScreen : GameScreen
        {
            public TimedScreen(bool popup)
            {
                IsPopup = popup;
                // Against the 0.3 s Step, a 0.5 s transition ends on the second update: 0.3 s is
                // short of it, 0.6 s passes it.
                TransitionOnTime = TimeSpan.FromSeconds(0.5);
                TransitionOffTime = TimeSpan.FromSeconds(0.5);
            }
        }

        static readonly GameTime Step = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.3));

        static void Press(RecordingMenu menu, Keys key)
        {
            InputState input = new InputState();
            // Previous keyboard states are left at their defaults, with no keys down, so the key
            // goes down on this call.
            input.CurrentKeyboardStates[0] = new KeyboardState(key);
            menu.HandleInput(input);
        }

        static string SaveRoot()
        {
            string root = Path.Combine(Path.GetTempPath(), "ga3d-tests-" + Guid.NewGuid().ToString("N"));
            // The variable is process-wide; the tests that set it run one at a time because xUnit
            // runs the tests of one class one after another.
            Environment.SetEnvironmentVariable("XNA_SAVE_ROOT", root);
            return Path.Combine(root, "Ghost Arena 3D");
        }

        [Fact]
        public void Job1_StartReadsTheSettingsBesideTheGame()
        {
            DifficultySystem difficulty = new DifficultySystem();

            // The values read before SetDifficulty are taken as Easy's, and index 2 selects Hard,
            // the third name.
            Assert.Equal(new[] { "Easy", "Normal", "Hard" }, difficulty.GetDifficultyNames());
            int easyDrain = difficulty.HealthDrain;
            float easySpeed = difficulty.GhostSpeed;

            difficulty.SetDifficulty(2);
            Assert.True(difficulty.HealthDrain > easyDrain);
            Assert.True(difficulty.GhostSpeed > easySpeed);
            Assert.True(difficulty.GhostScore > 0 && difficulty.GhostSpawnTime > 0);
        }

        [Fact]
        public void Job2_MenuMovesWrapsSelectsAndCancels()
        {
            RecordingMenu menu = new RecordingMenu();

            // Up from A wraps to C (2), Enter selects it, Down wraps back to A (0), Space also
            // selects, and Escape cancels.
            Press(menu, Keys.Up);
            Press(menu, Keys.Enter);
            Press(menu, Keys.Down);
            Press(menu, Keys.Space);
            Press(menu, Keys.Escape);

            Assert.Equal(new[] { "select 2", "select 0", "cancel" }, menu.Calls);
        }

        [Fact]
        public void Job3_TheControlAnActionIsMappedToDrivesIt()
        {
            InputSystem input = new InputSystem(null);
            List<object> fired = new List<object>();
            // Added with a null callback; SetActionFunction attaches one by the action's name
            // afterwards.
            input.AddAction("Fire", Control.RightTrigger, ActionType.Fire, null);
            input.SetActionFunction("Fire", (value, time) => fired.Add(value));

            input.Update(Step, new GamePadState(), new KeyboardState(Keys.LeftControl));
            input.MappedActions[0].ActionControl = Control.DPadUp;
            input.Update(Step, new GamePadState(), new KeyboardState(Keys.LeftControl));
            input.Update(Step, new GamePadState(), new KeyboardState(Keys.I));

            Assert.Equal(new object[] { 1.0f, ButtonState.Released, ButtonState.Pressed }, fired);
        }

        [Fact]
        public void Job4_HighScoresComeFromTheStorageContainer()
        {
            string folder = SaveRoot();
            HighScoreList none = new HighScoreList();
            // Nothing is saved yet, so Scores stays null, not an empty list.
            none.Load();
            Assert.Null(none.Scores);

            // File.WriteAllText needs the folder to exist, and nothing in this test creates it
            // except the Load call above.
            File.WriteAllText(Path.Combine(folder, "scores.xml"),
                "<ArrayOfHighScore><HighScore><Date>1/2/2009</Date><Level>2</Level><Score>70</Score></HighScore></ArrayOfHighScore>");
            HighScoreList list = new HighScoreList();
            list.Load();

            Assert.Equal(70, Assert.Single(list.Scores).Score);
        }

        [Fact]
        public void Job5_SpawnsLoadThroughTheReaderInsideTheArena()
        {
            ContentManager content = new ContentManager(new GameServiceContainer(), Path.Combine(AppContext.BaseDirectory, "Content"));
            List<Spawn> spawns = content.Load<List<Spawn>>("Levels/Level1/Level1Spawns");
            // A box 1200 wide in X and Z, centred on the origin, and 216 high from the floor.
            BoundingBox arena = new BoundingBox(new Vector3(-600, 0, -600), new Vector3(600, 216, 600));

            Assert.NotEmpty(spawns);
            Assert.All(spawns, s => Assert.Equal(ContainmentType.Contains, arena.Contains(s.SpawnPosition)));
        }

        [Fact]
        public void Job5_CameraWalksOnTheFloorAndTurns()
        {
            Camera cam = new Camera(Vector3.Zero, new Vector3(0, 5, 10), Vector3.UnitY);

            // Forward uses the look direction with its Y dropped: (0,5,10) becomes +Z, so position
            // and look-at both move by (0,0,2).
            cam.MoveForwardXZ(2);
            Assert.Equal(new Vector3(0, 0, 2), cam.Position);
            Assert.Equal(new Vector3(0, 5, 12), cam.LookAt);
            cam.MoveRightXZ(3);
            cam.MoveLeftXZ(1);
            cam.MoveBackwardXZ(2);
            // From (0,0,2), right 3, left 1 and back 2 end at (−2,0,0), so right is −X for a
            // camera facing +Z.
            Assert.Equal(new Vector3(-2, 0, 0), cam.Position);

            cam.LookAt = cam.Position + Vector3.UnitZ;
            // A yaw of π/2 leaves the look-at one unit along −X from the position.
            cam.RotateCamera(new Vector2(MathHelper.PiOver2, 0));
            Assert.True(Vector3.Distance(cam.Position - Vector3.UnitX, cam.LookAt) < 1e-4f);
            cam.RotateCamera(new Vector2(0, 0.5f));
            Assert.True(cam.LookAt.Y > 0);
        }

        [Fact]
        public void Job5_GhostMovesAndTurnsToItsTarget()
        {
            Ghost ghost = new Ghost(Vector3.Zero, -Vector3.UnitZ, 15);

            ghost.Move(Vector3.UnitX, 2);
            // The sphere centre moves from the origin to (2,0,0), and the targets below are
            // measured from there.
            Assert.Equal(new Vector3(2, 0, 0), ghost.CollisionSphere.Center);

            // Seen from (2,0,0), the target (12,0,0) lies along +X and (2,0,10) along +Z, straight
            // behind a ghost facing −Z; each rotation must turn −Z to those directions.
            Vector3 side = Vector3.Transform(-Vector3.UnitZ, ghost.OrientationToTarget(new Vector3(12, 0, 0)));
            Vector3 behind = Vector3.Transform(-Vector3.UnitZ, ghost.OrientationToTarget(new Vector3(2, 0, 10)));
            Assert.True(Vector3.Distance(Vector3.UnitX, side) < 1e-4f);
            Assert.True(Vector3.Distance(Vector3.UnitZ, behind) < 1e-4f);

            // Normalized, (3,0,3) dotted with itself rounds just past one.
            Ghost facing = new Ghost(Vector3.Zero, Vector3.Normalize(new Vector3(3, 0, 3)), 15);
            Assert.Equal(Matrix.Identity, facing.OrientationToTarget(new Vector3(3, 0, 3)));
        }

        [Fact]
        public void Job5_AShotThroughANewGhostKillsItAndScores()
        {
            GameplayScreen screen = new GameplayScreen(0, GameType.SINGLE_PLAYER);
            Ghost ghost = new Ghost(new Vector3(0, 0, 50), -Vector3.UnitZ, 15);
            // Sets the screen's ghost list and points per ghost directly, since a level load would
            // otherwise set them.
            typeof(GameplayScreen).GetField("ghostEnemies", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(screen, new List<Ghost> { ghost });
            typeof(GameplayScreen).GetField("pointsPerGhost", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(screen, 10);
            Player player = new Player();

            // The ray along +Z from the origin passes through the ghost 50 units ahead; one hit
            // adds the 10 points and kills it.
            screen.ShootAtGhost(player, new Ray(Vector3.Zero, Vector3.UnitZ));

            Assert.Equal(10, player.Score);
            Assert.False(ghost.Alive);
        }

        [Fact]
        public void Job5_KeyboardStandsInForAPadThatIsNotConnected()
        {
            InputSystem input = new InputSystem(null);
            Dictionary<string, object> values = new Dictionary<string, object>();
            input.AddAction("Move", Control.LeftStick, ActionType.Move, (v, t) => values["Move"] = v);
            input.AddAction("Rotate", Control.RightStick, ActionType.Rotate, (v, t) => values["Rotate"] = v);
            input.AddAction("Left", Control.DPadLeft, ActionType.MoveLeft, (v, t) => values["Left"] = v);
            input.AddAction("Fire", Control.RightTrigger, ActionType.Fire, (v, t) => values["Fire"] = v);
            input.AddAction("Unbound", Control.DPadDown, ActionType.MoveBackward, null);

            // No pad is connected, so the keys stand in; J is held, yet Fire is never called, so J
            // gives the trigger no value.
            input.Update(Step, new GamePadState(), new KeyboardState(Keys.W, Keys.D, Keys.Left, Keys.J));
            Assert.Equal(new Vector2(1, 1), values["Move"]);
            Assert.Equal(new Vector2(-1, 0), values["Rotate"]);
            Assert.Equal(ButtonState.Pressed, values["Left"]);
            Assert.False(values.ContainsKey("Fire"));

            // A pad state built from parts counts as connected, so the pad wins: Move takes the
            // stick's (0.5,0) though W is still held, Left is released, and the full trigger fires
            // 1.0.
            GamePadState pad = new GamePadState(new GamePadThumbSticks(new Vector2(0.5f, 0), Vector2.Zero), new GamePadTriggers(0, 1), new GamePadButtons(), new GamePadDPad());
            input.Update(Step, pad, new KeyboardState(Keys.W, Keys.J));
            Assert.Equal(new Vector2(0.5f, 0), values["Move"]);
            Assert.Equal(ButtonState.Released, values["Left"]);
            Assert.Equal(1.0f, values["Fire"]);
        }

        [Fact]
        public void PopupKeepsTheScreenBelowDrawnButTakesItsFocus()
        {
            GameScreen game = new TimedScreen(false);
            for (int i = 0; i < 2; i++)
                game.Update(Step, false, false);
            Assert.True(game.IsActive);

            // Losing focus alone keeps the screen Active, and so still drawn, but no longer
            // IsActive; being covered too takes it to Hidden over the next two steps.
            game.Update(Step, true, false);
            Assert.Equal(ScreenState.Active, game.ScreenState);
            Assert.False(game.IsActive);

            for (int i = 0; i < 2; i++)
                game.Update(Step, true, true);
            Assert.Equal(ScreenState.Hidden, game.ScreenState);
        }

        [Fact]
        public void ExitedScreenIsRemovedOnceFullyOff()
        {
            ScreenManager manager = new ScreenManager(null, null);
            GameScreen screen = new TimedScreen(true);
            manager.AddScreen(screen);
            for (int i = 0; i < 2; i++)
                screen.Update(Step, false, false);

            // The 0.5 s transition off outlasts one 0.3 s step, so the screen is still listed in
            // TransitionOff, and it is gone from the manager after the second step.
            screen.ExitScreen();
            screen.Update(Step, false, false);
            Assert.Equal(ScreenState.TransitionOff, screen.ScreenState);
            Assert.Single(manager.GetScreens());
            screen.Update(Step, false, false);
            Assert.Empty(manager.GetScreens());
        }

        [Fact]
        public void Job6_ScoresStayOrderedAndCappedAtTen()
        {
            HighScoreList list = new HighScoreList();
            // Twelve scores arrive out of order; the list keeps the ten highest, highest first, so
            // 10 and 5 are dropped.
            foreach (int score in new[] { 50, 10, 90, 30, 70, 20, 80, 40, 60, 100, 5, 55 })
                list.AddScore(new HighScore("d", 1, score));

            Assert.Equal(new[] { 100, 90, 80, 70, 60, 55, 50, 40, 30, 20 }, list.Scores.ConvertAll(s => s.Score));
        }

        [Fact]
        public void Job6_ASavedScoreIsListedOnTheNextLoad()
        {
            // Called only to point XNA_SAVE_ROOT at a fresh folder; the returned path is not
            // needed.
            SaveRoot();
            HighScoreList list = new HighScoreList();
            list.AddScore(new HighScore("3/4/2009", 1, 60));
            list.Save();

            // A new list reads scores.xml back, keeping the date string exactly as saved.
            HighScoreList next = new HighScoreList();
            next.Load();
            HighScore saved = Assert.Single(next.Scores);
            Assert.Equal(60, saved.Score);
            Assert.Equal("3/4/2009", saved.Date);
        }
    }
}
