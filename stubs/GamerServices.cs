// Plain stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in and purchase).
// One local profile, named from the user's login name, is signed in on PlayerIndex.One. The game is
// unpaid (trial) until a test's own call sets Guide.SimulateTrialMode = false.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        public string Gamertag { get; protected set; }
        public object Tag { get; set; }
        public override string ToString() => Gamertag;
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions => true;
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(PlayerIndex index, string gamertag)
        {
            PlayerIndex = index;
            Gamertag = gamertag;
        }

        public PlayerIndex PlayerIndex { get; }
        public bool IsSignedInToLive => true;
        public bool IsGuest => false;
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        /// <summary>Signs the local profile in on PlayerIndex.One and raises SignedIn (for tests).</summary>
        public static void SimulateSignIn()
        {
            if (SignedInGamers[PlayerIndex.One] != null)
                return;
            var gamer = new SignedInGamer(PlayerIndex.One, Environment.UserName);
            SignedInGamers.Set(gamer);
            SignedIn?.Invoke(null, new SignedInEventArgs(gamer));
        }

        /// <summary>Signs the local profile out and raises SignedOut (for tests).</summary>
        public static void SimulateSignOut()
        {
            SignedInGamer gamer = SignedInGamers[PlayerIndex.One];
            if (gamer == null)
                return;
            SignedInGamers.Remove(gamer);
            SignedOut?.Invoke(null, new SignedOutEventArgs(gamer));
        }
    }

    public class GamerCollection<T> : IEnumerable<T> where T : Gamer
    {
        protected readonly List<T> gamers = new List<T>();

        public int Count => gamers.Count;

        public GamerCollectionEnumerator GetEnumerator() => new GamerCollectionEnumerator(gamers.GetEnumerator());
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct GamerCollectionEnumerator : IEnumerator<T>
        {
            List<T>.Enumerator inner;
            internal GamerCollectionEnumerator(List<T>.Enumerator inner) { this.inner = inner; }
            public T Current => inner.Current;
            object IEnumerator.Current => inner.Current;
            public bool MoveNext() => inner.MoveNext();
            public void Reset() => throw new NotSupportedException();
            public void Dispose() => inner.Dispose();
        }
    }

    public class SignedInGamerCollection : GamerCollection<SignedInGamer>
    {
        internal SignedInGamerCollection()
        {
            gamers.Add(new SignedInGamer(PlayerIndex.One, Environment.UserName));
        }
        public SignedInGamer this[PlayerIndex index] => gamers.Find(g => g.PlayerIndex == index);
        internal void Set(SignedInGamer gamer) => gamers.Add(gamer);
        internal void Remove(SignedInGamer gamer) => gamers.Remove(gamer);
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        /// <summary>True (unpaid) unless a test sets the game as bought.</summary>
        public static bool SimulateTrialMode { get; set; } = true;
        public static bool IsTrialMode => SimulateTrialMode;
        public static bool IsVisible => false;
        public static void ShowSignIn(int paneCount, bool onlineOnly) { }
    }
}
