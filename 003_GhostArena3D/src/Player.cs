/*
 * Holds one gamer's health, score, collision sphere, gamertag and picture; the game attaches an
 * instance to a gamer's Tag at sign-in and when a remote gamer joins a session.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace GhostArena3D
{
    public class Player
    {
        #region Private Members

        private int health;
        private int score;
        private BoundingSphere collisionSphere;
        private string gamerTag;
        private Texture2D gamerPic;


        #endregion

        #region Public Fields

        public int Health
        {
            get { return health; }
            set { health = value; }
        }

        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public BoundingSphere CollisionSphere
        {
            get { return collisionSphere; }
            set { collisionSphere = value; }
        }

        public string GamerTag
        {
            get { return gamerTag; }
            set { gamerTag = value; }
        }

        public Texture2D GamerPic
        {
            get { return gamerPic; }
            set { gamerPic = value; }
        }

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public Player()
        {
            // A default player starts at zero health and score, with a unit-radius sphere at the
            // origin; gamertag and picture stay null until set through their properties.
            health = 0;
            score = 0;
            collisionSphere = new BoundingSphere(Vector3.Zero, 1);
        }

        /// <summary>
        /// Contructor that takes parameter values
        /// </summary>
        /// <param name="startingHealth"></param>
        /// <param name="boundingSphere"></param>
        public Player(int startingHealth, BoundingSphere boundingSphere)
        {
            this.health = startingHealth;
            this.score = 0;
            this.collisionSphere = boundingSphere;
            this.gamerPic = null;
        }

        /// <summary>
        /// Sets the center of the collision sphere
        /// </summary>
        /// <param name="center"></param>
        public void SetCollisionCenter(Vector3 center)
        {
            // BoundingSphere is a struct, so writing Center through the CollisionSphere property
            // would change only a copy; this method updates the stored sphere in place.
            this.collisionSphere.Center = center;
        }
    }
}
