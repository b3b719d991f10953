/*
 * Lets the player rebind each input action by stepping through Control values with the Left and
 * Right arrow keys. LoadContent takes the action list from the IInputSystem service, copies each
 * action's current Control into an integer index array, and builds one menu entry per action
 * followed by a final Back entry. Update turns arrow key state into index steps and rebuilds the
 * text of the action entries every frame from those indices. The actions are not changed until
 * ExitScreen writes every index back as a Control and assigns the list to the input service again,
 * so leaving by Back or by cancel both keep the edits.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace GhostArena3D
{
    class ControlsScreen : MenuScreen
    {
        /// <summary>
        /// Display names for Control values 0 to 170, looked up with the same integers that
        /// _selectedIndices holds.
        /// </summary>
        private string[] _items;
        /// <summary>
        /// One Control value per action, in the same order as _actions; these are edited here and
        /// only written back in ExitScreen.
        /// </summary>
        private int[] _selectedIndices;
        private List<MappedAction> _actions;
        /// <summary>
        /// Whether each arrow was already held on an earlier frame; the first frame of a press only
        /// sets this flag.
        /// </summary>
        private bool _leftArrowDown = false, _rightArrowDown = false;
        /// <summary>
        /// Milliseconds each arrow has been held since its last step; a step fires once this passes
        /// 250, and the count then resets to zero.
        /// </summary>
        private float _leftArrowDownTime = 0, _rightArrowDownTime = 0;

        public ControlsScreen() : base("") { }
        public override void LoadContent()
        {
            IInputSystem input = (IInputSystem)ScreenManager.Game.Services.GetService(typeof(IInputSystem));
            _actions = input.MappedActions;

            _selectedIndices = new int[_actions.Count];

            int index = 0;
            foreach (MappedAction action in _actions)
            {
                // Placeholder text; Update replaces it every frame with the action name and the
                // name of its current control.
                MenuEntries.Add(new MenuEntry(action.Name + ": "));
                _selectedIndices[index] = (int)action.ActionControl;
                index++;
            }

            // Back goes last, so OnSelectEntry can find it at MenuEntries.Count - 1 and Update can
            // address the action entries by action index.
            MenuEntries.Add(new MenuEntry("Back"));

            // The indices in _selectedIndices must stay within 0 to 170, because Update reads this
            // table with them.
            _items = new string[171];

            for (int i = 0; i < _items.Length; ++i)
            {
                Control test = (Control)i;

                _items[i] = test.ToString();
            }
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // While Left or Right is held on an action's entry it steps that action's control;
            // letting go steps once more and clears the held flag.
            KeyboardState keys = Keyboard.GetState();
            // The Back entry sits at index _actions.Count, so the arrows do nothing while it is
            // selected.
            if (IsActive && SelectedEntry < _actions.Count)
            {
                if (keys.IsKeyDown(Keys.Left))
                    OnArrowDown(Keys.Left, SelectedEntry, gameTime);
                else if (_leftArrowDown)
                {
                    OnArrowUp(Keys.Left, SelectedEntry);
                    _leftArrowDown = false;
                }

                if (keys.IsKeyDown(Keys.Right))
                    OnArrowDown(Keys.Right, SelectedEntry, gameTime);
                else if (_rightArrowDown)
                {
                    OnArrowUp(Keys.Right, SelectedEntry);
                    _rightArrowDown = false;
                }
            }

            int i = 0;

            // Rebuilt every frame so the text follows index changes. For example, an action whose
            // index is 5 shows its name, a colon and the name of Control 5.
            for (i = 0; i < _actions.Count; ++i)
            {
                string output = _actions[i].Name + ": " + _items[_selectedIndices[i]];
                MenuEntries[i] = new MenuEntry(output);


            }
        }
        protected override void OnSelectEntry(int entryIndex)
        {
            // Only the last entry, Back, reacts to selection; an action entry is changed with the
            // arrows instead.
            if (entryIndex == MenuEntries.Count - 1)
            {
                ExitScreen();
            }

        }

        /// <summary>
        /// Called once when an arrow is released. It steps the index one place and wraps at both
        /// ends: Left from 0 gives 170, and Right from 170 gives 0. A short tap therefore changes
        /// the control once, on release.
        /// </summary>
        protected void OnArrowUp(Keys arrow, int entryIndex)
        {
            // value takes the index from before the increment; the assignment at the end
            // overwrites the incremented entry, so only the switch decides the result.
            int value = _selectedIndices[entryIndex]++;

            switch (arrow)
            {
                case Keys.Left:
                    --value;
                    if (value < 0)
                        value = _items.Length - 1;
                    break;
                case Keys.Right:
                    ++value;
                    if (value > _items.Length - 1)
                        value = 0;
                    break;
            }

            _selectedIndices[entryIndex] = value;

        }
        /// <summary>
        /// Runs every frame an arrow is down. The first frame only starts the hold; after that,
        /// frame times add up, and each time they pass 250 ms the index moves one step, which
        /// repeats while the key stays held. Example: at 16 ms a frame, the total reaches 256 on
        /// the 17th frame of the hold, and the first step happens there.
        /// </summary>
        protected void OnArrowDown(Keys arrow, int entryIndex, GameTime gameTime)
        {
            int value = _selectedIndices[entryIndex]++;

            switch (arrow)
            {
                case Keys.Left:
                    if (_leftArrowDown)
                    {
                        _leftArrowDownTime += gameTime.ElapsedGameTime.Milliseconds;

                        if (_leftArrowDownTime > 250)
                        {
                            --value;
                            _leftArrowDownTime = 0;
                        }
                    }
                    else
                    {
                        _leftArrowDown = true;
                        _leftArrowDownTime = 0;
                    }
                    break;
                case Keys.Right:
                    if (_rightArrowDown)
                    {
                        _rightArrowDownTime += gameTime.ElapsedGameTime.Milliseconds;

                        if (_rightArrowDownTime > 250)
                        {
                            ++value;
                            _rightArrowDownTime = 0;
                        }
                    }
                    else
                    {
                        _rightArrowDown = true;
                        _rightArrowDownTime = 0;
                    }
                    break;
            }

            // Checking only -1 and exactly _items.Length is enough, because value moves by at most
            // one per call.
            if (value < 0)
                value = _items.Length - 1;
            else if (value == _items.Length)
                value = 0;

            _selectedIndices[entryIndex] = value;
        }

        protected override void OnCancel()
        {
            ExitScreen();
        }



        /// <summary>
        /// Copies each index back into its MappedAction as a Control before the screen closes, then
        /// assigns the list back to the service's MappedActions.
        /// </summary>
        public override void ExitScreen()
        {
            MappedAction action;

            for (int i = 0; i < _actions.Count; ++i)
            {
                action = _actions[i];
                action.ActionControl = (Control)_selectedIndices[i];
            }

            IInputSystem input = (IInputSystem)ScreenManager.Game.Services.GetService(typeof(IInputSystem));
            input.MappedActions = _actions;

            base.ExitScreen();
        }
    }

    /// <summary>
    /// Binds a named action to a Control, an ActionType and an ActionDelegate; ControlsScreen only
    /// reads Name and changes ActionControl.
    /// </summary>
    class MappedAction
    {
        private string _name;
        private Control _control;
        private ActionType _action;
        private ActionDelegate _function;

        public MappedAction(string name, Control control, ActionType action, ActionDelegate function)
        {
            _name = name;
            _control = control;
            _action = action;
            _function = function;
        }

        //Properties
        public string Name
        {
            set { _name = value; } 
            get { return _name; }
        }

        public Control ActionControl
        {
            set { _control = value; } 
            get { return _control; }
        }

        public ActionType Action
        {
            set { _action = value; } 
            get { return _action; }
        }

        public ActionDelegate Function
        {
            set { _function = value; } 
            get { return _function; }
        }
    }
}
