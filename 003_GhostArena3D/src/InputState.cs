using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GhostArena3D
{
    /// <summary>
    /// Helper class represents the state of input devices.
    /// </summary>
    public class InputState
    {
        #region Fields

        /// <summary>
        /// One slot per PlayerIndex, One to Four; the arrays are indexed by casting PlayerIndex to
        /// int.
        /// </summary>
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates;
        public readonly GamePadState[] CurrentGamePadStates;

        public readonly KeyboardState[] LastKeyboardStates;
        public readonly GamePadState[] LastGamePadStates;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructs a new input state.
        /// </summary>
        public InputState()
        {
            CurrentKeyboardStates = new KeyboardState[MaxInputs];
            CurrentGamePadStates = new GamePadState[MaxInputs];

            LastKeyboardStates = new KeyboardState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];
        }


        #endregion

        #region Public Methods


        /// <summary>
        /// Reads the latest state of the keyboard and gamepad.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                // Current is copied to Last before new state is read, so a press counts only on
                // the frame it first appears; running Update twice in one frame would lose
                // presses.
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                CurrentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }


        /// <summary>
        /// Checks for a "menu up" input action.
        /// </summary>
        public bool MenuUp
        {
            get
            {
                // These checks scan every player slot, so any pad or keyboard can drive the menu.
                return (IsNewKeyPress(Keys.Up) ||
                        IsNewButtonPress(Buttons.DPadUp) ||
                        IsNewButtonPress(Buttons.LeftThumbstickUp));
            }
        }


        /// <summary>
        /// Checks for a "menu down" input action.
        /// </summary>
        public bool MenuDown
        {
            get
            {
                return (IsNewKeyPress(Keys.Down) ||
                        IsNewButtonPress(Buttons.DPadDown) ||
                        IsNewButtonPress(Buttons.LeftThumbstickDown));
            }
        }


        /// <summary>
        /// Checks for a "menu select" input action.
        /// </summary>
        public bool MenuSelect
        {
            get
            {
                return (IsNewKeyPress(Keys.Space) ||
                        IsNewKeyPress(Keys.Enter) ||
                        IsNewButtonPress(Buttons.A) ||
                        IsNewButtonPress(Buttons.Start));
            }
        }


        /// <summary>
        /// Checks for a "menu cancel" input action.
        /// </summary>
        public bool MenuCancel
        {
            get
            {
                // Escape and Back also count as PauseGame, so one press satisfies both if both are
                // checked in the same frame.
                return (IsNewKeyPress(Keys.Escape) ||
                        IsNewButtonPress(Buttons.B) ||
                        IsNewButtonPress(Buttons.Back));
            }
        }


        /// <summary>
        /// Checks for a "pause the game" input action.
        /// </summary>
        public bool PauseGame
        {
            get
            {
                return (IsNewKeyPress(Keys.Escape) ||
                        IsNewButtonPress(Buttons.Back) ||
                        IsNewButtonPress(Buttons.Start));
            }
        }


        /// <summary>
        /// Checks for a "new key press" input action.
        /// </summary>
        public bool IsNewKeyPress(Keys key)
        {
            // True if any of the four slots saw a new press.
            for (int i = 0; i < MaxInputs; i++)
                if (IsNewKeyPress(key, (PlayerIndex)i))
                    return true;

            return false;
        }

        /// <summary>
        /// Checks for a "new key press" input action.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex playerIndex)
        {
            // A held key counts only once: a key down in frames 5 to 9 is reported only in frame
            // 5.
            return (CurrentKeyboardStates[(int)playerIndex].IsKeyDown(key) &&
                    LastKeyboardStates[(int)playerIndex].IsKeyUp(key));
        }


        /// <summary>
        /// Checks for a "new button press" input action.
        /// </summary>
        public bool IsNewButtonPress(Buttons button)
        {
            for (int i = 0; i < MaxInputs; i++)
                if (IsNewButtonPress(button, (PlayerIndex)i))
                    return true;

            return false;
        }

        /// <summary>
        /// Checks for a "new button press" input action.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex playerIndex)
        {
            return (CurrentGamePadStates[(int)playerIndex].IsButtonDown(button) &&
                    LastGamePadStates[(int)playerIndex].IsButtonUp(button));
        }

        /// <summary>
        /// Checks for a "menu select" input action from the specified player.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex playerIndex)
        {
            // Same bindings as MenuSelect, limited to one player's slot.
            return (IsNewKeyPress(Keys.Space, playerIndex) ||
                    IsNewKeyPress(Keys.Enter, playerIndex) ||
                    IsNewButtonPress(Buttons.A, playerIndex) ||
                    IsNewButtonPress(Buttons.Start, playerIndex));
        }


        /// <summary>
        /// Checks for a "menu cancel" input action from the specified player.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex playerIndex)
        {
            return (IsNewKeyPress(Keys.Escape, playerIndex) ||
                    IsNewButtonPress(Buttons.B, playerIndex) ||
                    IsNewButtonPress(Buttons.Back, playerIndex));
        }

        #endregion
    }

    /// <summary>
    /// Interface to abstract Input from game logic
    /// </summary>
    interface IInputSystem
    {
        /// <summary>
        /// Actions bound to controls; SetActionFunction attaches a handler by action name.
        /// </summary>
        List<MappedAction> MappedActions { get; set; }
        /// <summary>
        /// Set an actions function to a method
        /// </summary>
        void SetActionFunction(string name, ActionDelegate function);

        /// <summary>
        /// Enable/Disable input
        /// </summary>
        void Enable();
    }

    /// <summary>
    /// The control's value arrives as an untyped object, so each handler must cast it to the type
    /// its control gives.
    /// </summary>
    public delegate void ActionDelegate(object value, GameTime gameTime);
}
