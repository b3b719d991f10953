// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices: one local gamer signs in on
// PlayerIndex.One with a gamertag from the settings, has no gamer picture, and the storage
// device selector picks the one storage device at once.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using XnaStubs;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Signs in one local gamer on PlayerIndex.One the first time it updates.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        bool signedIn;

        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (!signedIn)
            {
                signedIn = true;
                SignedInGamer.SignIn(new SignedInGamer(Settings.Gamertag, PlayerIndex.One));
            }

            base.Update(gameTime);
        }
    }

    /// <summary>
    /// A gamer, signed in or in a network session.
    /// </summary>
    public abstract class Gamer
    {
        internal static List<SignedInGamer> signedInGamers = new List<SignedInGamer>();
        static GamerCollection<SignedInGamer> signedInGamerCollection = new GamerCollection<SignedInGamer>(signedInGamers);

        internal Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        /// <summary>
        /// The gamers signed in on this machine.
        /// </summary>
        public static GamerCollection<SignedInGamer> SignedInGamers
        {
            get { return signedInGamerCollection; }
        }

        public string Gamertag { get; private set; }

        /// <summary>
        /// Game data kept with the gamer.
        /// </summary>
        public object Tag { get; set; }
    }

    /// <summary>
    /// A read-only list of gamers.
    /// </summary>
    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        internal GamerCollection(IList<T> gamers)
            : base(gamers)
        {
        }
    }

    /// <summary>
    /// A gamer signed in on a controller of this machine.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        /// <summary>
        /// Raised when a gamer signs in.
        /// </summary>
        public static event EventHandler<SignedInEventArgs> SignedIn;

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }

        /// <summary>
        /// Replaces any earlier sign-in with this gamer and raises SignedIn.
        /// </summary>
        internal static void SignIn(SignedInGamer gamer)
        {
            signedInGamers.Clear();
            signedInGamers.Add(gamer);
            if (SignedIn != null)
                SignedIn(null, new SignedInEventArgs(gamer));
        }
    }

    /// <summary>
    /// A gamer's profile.
    /// </summary>
    public class GamerProfile
    {
        internal GamerProfile()
        {
        }

        /// <summary>
        /// Always null: the stand-in has no gamer pictures.
        /// </summary>
        public Texture2D GamerPicture
        {
            get { return null; }
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        internal SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    /// <summary>
    /// The system dialogs; only the storage device selector, which shows nothing.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// Completes at once with the one storage device and calls the callback before returning.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            TaskCompletionSource<StorageDevice> selection = new TaskCompletionSource<StorageDevice>(state);
            selection.SetResult(new StorageDevice());
            if (callback != null)
                callback(selection.Task);
            return selection.Task;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }
}
