using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GhostArena3D
{
    /// <summary>
    /// Calls each mapped action's handler every update with the value of its control on the pad
    /// of player one. Without a connected pad the keyboard stands in: W/A/S/D the left stick, the
    /// arrow keys the right stick, I/K/J/L the D-pad and Left Ctrl the right trigger.
    /// </summary>
    class InputSystem : GameComponent, IInputSystem
    {
        List<MappedAction> mappedActions = new List<MappedAction>();

        public List<MappedAction> MappedActions
        {
            get { return mappedActions; }
            set { mappedActions = value; }
        }

        public InputSystem(Game game)
            : base(game)
        {
        }

        public void AddAction(string name, Control control, ActionType action, ActionDelegate function)
        {
            mappedActions.Add(new MappedAction(name, control, action, function));
        }

        public void SetActionFunction(string name, ActionDelegate function)
        {
            foreach (MappedAction action in mappedActions)
            {
                if (action.Name == name)
                    action.Function = function;
            }
        }

        public void Enable()
        {
            Enabled = true;
        }

        public override void Update(GameTime gameTime)
        {
            Update(gameTime, GamePad.GetState(PlayerIndex.One), Keyboard.GetState());
        }

        /// <summary>
        /// Calls every bound handler with its control's value read from these states.
        /// </summary>
        internal void Update(GameTime gameTime, GamePadState pad, KeyboardState keys)
        {
            foreach (MappedAction action in mappedActions)
            {
                if (action.Function == null)
                    continue;

                object value = ReadControl(action.ActionControl, pad, keys);

                if (value != null)
                    action.Function(value, gameTime);
            }
        }

        /// <summary>
        /// A stick gives a Vector2 and a D-pad direction a ButtonState; the trigger gives its
        /// value only while pulled, and null otherwise.
        /// </summary>
        static object ReadControl(Control control, GamePadState pad, KeyboardState keys)
        {
            bool usePad = pad.IsConnected;

            switch (control)
            {
                case Control.LeftStick:
                    return usePad ? pad.ThumbSticks.Left : KeyStick(keys, Keys.W, Keys.S, Keys.A, Keys.D);
                case Control.RightStick:
                    return usePad ? pad.ThumbSticks.Right : KeyStick(keys, Keys.Up, Keys.Down, Keys.Left, Keys.Right);
                case Control.DPadUp:
                    return usePad ? pad.DPad.Up : KeyButton(keys, Keys.I);
                case Control.DPadDown:
                    return usePad ? pad.DPad.Down : KeyButton(keys, Keys.K);
                case Control.DPadLeft:
                    return usePad ? pad.DPad.Left : KeyButton(keys, Keys.J);
                case Control.DPadRight:
                    return usePad ? pad.DPad.Right : KeyButton(keys, Keys.L);
                case Control.RightTrigger:
                    float trigger = usePad ? pad.Triggers.Right : (keys.IsKeyDown(Keys.LeftControl) ? 1.0f : 0.0f);
                    return trigger > 0.5f ? (object)trigger : null;
            }

            return null;
        }

        static Vector2 KeyStick(KeyboardState keys, Keys up, Keys down, Keys left, Keys right)
        {
            Vector2 stick = Vector2.Zero;

            if (keys.IsKeyDown(up)) stick.Y += 1;
            if (keys.IsKeyDown(down)) stick.Y -= 1;
            if (keys.IsKeyDown(left)) stick.X -= 1;
            if (keys.IsKeyDown(right)) stick.X += 1;

            return stick;
        }

        static ButtonState KeyButton(KeyboardState keys, Keys key)
        {
            return keys.IsKeyDown(key) ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
