using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GhostArena3D
{
    public enum LobbyState
    {
        /// <summary>
        /// Two lobby stages: looking for sessions, then waiting inside one.
        /// </summary>
        SEARCH_FOR_GAMES,
        IN_LOBBY,
    }

    /// <summary>
    /// Host and client are kept apart because only the host creates the session.
    /// </summary>
    public enum GameType
    {
        SINGLE_PLAYER,
        MULTI_PLAYER_HOST,
        MULTI_PLAYER_CLIENT,
    }
}
