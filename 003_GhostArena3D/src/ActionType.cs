/*
 * Lists the actions an input binding can trigger; the game's constructor binds each one to a
 * gamepad control when it registers input actions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GhostArena3D
{
    /// <summary>
    /// Offers a list of mappable game actions
    /// </summary>
    public enum ActionType
    {
        Move,
        MoveForward,
        MoveBackward,
        MoveLeft,
        MoveRight,
        Rotate,
        Fire,
    }
}
