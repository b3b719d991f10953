/*
 * Checks ControlsScreen's arrow handling for one action's entry through a subclass that fills the
 * screen's private fields by reflection and calls its protected arrow handlers, covering a
 * released arrow and a held one stepping the selected control and wrapping at both ends.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GhostArena3D;
using Xunit;

namespace Tests
{
    public class ControlsScreenTests
    {
        /// <summary>
        /// One action's entry, with the 171 control names LoadContent would make (it needs the
        /// game's services, so they are set directly).
        /// </summary>
        class OneActionControls : ControlsScreen
        {
            /// <summary>
            /// Every held-arrow call reports 300 ms elapsed, and the second test expects no step on
            /// the first such call but a step on the second.
            /// </summary>
            static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(300));

            public OneActionControls(Control control)
            {
                Field("_items").SetValue(this, new string[171]);
                // One selected index, starting at the given control's numeric value.
                Field("_selectedIndices").SetValue(this, new[] { (int)control });
            }

            public int Selected
            {
                get { return ((int[])Field("_selectedIndices").GetValue(this))[0]; }
            }

            public void Held(Keys arrow) { OnArrowDown(arrow, 0, Frame); }
            public void LetGo(Keys arrow) { OnArrowUp(arrow, 0); }

            static FieldInfo Field(string name)
            {
                // A renamed field makes GetField return null, so the constructor or Selected then
                // throws instead of the test silently passing.
                return typeof(ControlsScreen).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            }
        }

        [Fact]
        public void LettingGoOfAnArrowStepsTheControlAndWrapsAtBothEnds()
        {
            OneActionControls screen = new OneActionControls(Control.RightStick);

            screen.LetGo(Keys.Left);
            Assert.Equal((int)Control.LeftStick, screen.Selected);
            screen.LetGo(Keys.Left);
            // Left from index 0 wraps to the last of the 171 entries, 170.
            Assert.Equal(170, screen.Selected);
            screen.LetGo(Keys.Right);
            Assert.Equal(0, screen.Selected);
        }

        [Fact]
        public void HoldingAnArrowStepsOnlyAfterTheFirstFrameAndWraps()
        {
            OneActionControls screen = new OneActionControls(Control.LeftStick);

            screen.Held(Keys.Left);
            // The first held frame does not step, and LeftStick's value is 0, as the wrap to 170
            // on the next call confirms.
            Assert.Equal(0, screen.Selected);
            screen.Held(Keys.Left);
            Assert.Equal(170, screen.Selected);
            screen.Held(Keys.Right);
            // Two held-Right calls end at 0, one step past 170 with a wrap.
            screen.Held(Keys.Right);
            Assert.Equal(0, screen.Selected);
        }
    }
}
