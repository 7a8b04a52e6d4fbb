// Plain in-process stand-in for XNA's Microsoft.Xna.Framework.Net (Xbox LIVE matchmaking and
// sessions). Sessions live in a process-wide list; each machine that creates or joins one gets its
// own view of it. Packets go straight from one gamer's writer to the other gamers' queues. A test
// acts as another machine by creating or joining under a gamertag of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType { Local, PlayerMatch }

    public enum SendDataOptions { None }

    public class NetworkSessionProperties
    {
        readonly int?[] values = new int?[8];
        public int? this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }
        internal bool Matches(NetworkSessionProperties wanted)
        {
            return wanted == null || Enumerable.Range(0, values.Length).All(i => wanted[i] == null || wanted[i] == values[i]);
        }
    }

    public class NetworkSessionJoinException : Exception
    {
        public NetworkSessionJoinException(string message) : base(message) { }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader() : base(new MemoryStream()) { }
        internal void Fill(byte[] data)
        {
            var stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
        }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream()) { }
        internal byte[] TakeAll()
        {
            Flush();
            var stream = (MemoryStream)BaseStream;
            byte[] data = stream.ToArray();
            stream.SetLength(0);
            return data;
        }
    }

    /// <summary>One gamer in a session, as one machine sees it.</summary>
    public class NetworkGamer : Gamer
    {
        internal readonly Member member;
        internal NetworkGamer(Member member)
        {
            this.member = member;
            Gamertag = member.Gamertag;
        }
        public virtual bool IsLocal => false;
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        readonly NetworkSession session;
        internal LocalNetworkGamer(NetworkSession session, Member member) : base(member) { this.session = session; }
        public override bool IsLocal => true;
        public bool IsHost => session.shared.Members.FirstOrDefault() == member;
        public bool IsDataAvailable => member.Inbox.Count > 0;

        public int ReceiveData(PacketReader reader, out NetworkGamer sender)
        {
            var (from, data) = member.Inbox.Dequeue();
            sender = session.ViewOf(from);
            reader.Fill(data);
            return data.Length;
        }

        public void SendData(PacketWriter writer, SendDataOptions options)
        {
            byte[] data = writer.TakeAll();
            foreach (Member other in session.shared.Members)
                if (other != member)
                    other.Inbox.Enqueue((member, data));
        }
    }

    /// <summary>A gamer's identity in the shared session, with the packets waiting for it.</summary>
    internal class Member
    {
        public string Gamertag;
        public NetworkSession Machine;
        public readonly Queue<(Member, byte[])> Inbox = new Queue<(Member, byte[])>();
    }

    /// <summary>What all machines in one session share.</summary>
    internal class SharedSession
    {
        public NetworkSessionType Type;
        public int MaxGamers;
        public NetworkSessionProperties Properties;
        public readonly List<Member> Members = new List<Member>();
        public readonly List<NetworkSession> Machines = new List<NetworkSession>();
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        internal GamerJoinedEventArgs(NetworkGamer gamer) { Gamer = gamer; }
        public NetworkGamer Gamer { get; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        internal GamerLeftEventArgs(NetworkGamer gamer) { Gamer = gamer; }
        public NetworkGamer Gamer { get; }
    }

    public class AvailableNetworkSession
    {
        internal readonly SharedSession shared;
        internal AvailableNetworkSession(SharedSession shared) { this.shared = shared; }
        public NetworkSessionProperties SessionProperties => shared.Properties;
        public int OpenPublicGamerSlots => shared.MaxGamers - shared.Members.Count;
    }

    public class AvailableNetworkSessionCollection : IEnumerable<AvailableNetworkSession>, IDisposable
    {
        readonly List<AvailableNetworkSession> found;
        internal AvailableNetworkSessionCollection(List<AvailableNetworkSession> found) { this.found = found; }
        public int Count => found.Count;
        public AvailableNetworkSession this[int index] => found[index];
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
        public IEnumerator<AvailableNetworkSession> GetEnumerator() => found.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => found.GetEnumerator();
    }

    /// <summary>One machine's view of a session.</summary>
    public class NetworkSession : IDisposable
    {
        static readonly List<SharedSession> sessions = new List<SharedSession>();

        internal readonly SharedSession shared;
        readonly List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();
        readonly Dictionary<Member, NetworkGamer> views = new Dictionary<Member, NetworkGamer>();
        readonly Queue<EventArgs> pending = new Queue<EventArgs>();

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;

        public bool AllowHostMigration { get; set; }
        public bool AllowJoinInProgress { get; set; }
        public bool IsDisposed { get; private set; }
        public NetworkSessionProperties SessionProperties => shared.Properties;
        public IList<LocalNetworkGamer> LocalGamers => localGamers;

        NetworkSession(SharedSession shared, IEnumerable<string> gamertags)
        {
            this.shared = shared;
            lock (sessions)
            {
                foreach (NetworkSession machine in shared.Machines)
                    foreach (Member m in machine.localGamers.Select(g => g.member))
                        pending.Enqueue(new GamerJoinedEventArgs(ViewOf(m)));
                foreach (string tag in gamertags)
                {
                    var member = new Member { Gamertag = tag, Machine = this };
                    shared.Members.Add(member);
                    var local = new LocalNetworkGamer(this, member);
                    localGamers.Add(local);
                    views[member] = local;
                    foreach (NetworkSession machine in shared.Machines.Append(this))
                        machine.pending.Enqueue(new GamerJoinedEventArgs(machine.ViewOf(member)));
                }
                shared.Machines.Add(this);
            }
        }

        internal NetworkGamer ViewOf(Member member)
        {
            if (!views.TryGetValue(member, out NetworkGamer gamer))
                views[member] = gamer = new NetworkGamer(member);
            return gamer;
        }

        static IEnumerable<string> SignedInTags() => Gamer.SignedInGamers.Select(g => g.Gamertag).ToList();

        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            return Create(sessionType, maxGamers, sessionProperties, SignedInTags());
        }

        /// <summary>Creates a session as another machine whose gamers have the given gamertags.</summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxGamers, NetworkSessionProperties sessionProperties, IEnumerable<string> gamertags)
        {
            var shared = new SharedSession { Type = sessionType, MaxGamers = maxGamers, Properties = sessionProperties ?? new NetworkSessionProperties() };
            lock (sessions)
                sessions.Add(shared);
            return new NetworkSession(shared, gamertags);
        }

        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties)
        {
            lock (sessions)
                return new AvailableNetworkSessionCollection(sessions
                    .Where(s => s.Type == sessionType && sessionType != NetworkSessionType.Local && s.Properties.Matches(searchProperties) && s.MaxGamers > s.Members.Count)
                    .Select(s => new AvailableNetworkSession(s)).ToList());
        }

        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            return Join(availableSession, SignedInTags());
        }

        /// <summary>Joins as another machine whose gamers have the given gamertags.</summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession, IEnumerable<string> gamertags)
        {
            SharedSession shared = availableSession.shared;
            lock (sessions)
                if (!sessions.Contains(shared) || shared.Members.Count + gamertags.Count() > shared.MaxGamers)
                    throw new NetworkSessionJoinException("The session is full or no longer exists.");
            return new NetworkSession(shared, gamertags);
        }

        public void StartGame() { }

        /// <summary>Raises the GamerJoined and GamerLeft events that happened since the last call.</summary>
        public void Update()
        {
            while (pending.Count > 0)
            {
                EventArgs e = pending.Dequeue();
                if (e is GamerJoinedEventArgs joined)
                    GamerJoined?.Invoke(this, joined);
                else
                    GamerLeft?.Invoke(this, (GamerLeftEventArgs)e);
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            lock (sessions)
            {
                shared.Machines.Remove(this);
                foreach (LocalNetworkGamer local in localGamers)
                {
                    shared.Members.Remove(local.member);
                    foreach (NetworkSession machine in shared.Machines)
                        machine.pending.Enqueue(new GamerLeftEventArgs(machine.ViewOf(local.member)));
                }
                if (shared.Machines.Count == 0)
                    sessions.Remove(shared);
            }
        }
    }
}
