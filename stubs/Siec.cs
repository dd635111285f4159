// Stand-in for Unity's UNet high-level API (UnityEngine.Networking): it carries Commands and RPCs inside one process, with no sockets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }

    public struct NetworkInstanceId
    {
        public uint Value;
        public NetworkInstanceId(uint wartosc) { Value = wartosc; }
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) => a.Value == b.Value;
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) => a.Value != b.Value;
        public override bool Equals(object o) => o is NetworkInstanceId n && n == this;
        public override int GetHashCode() => (int)Value;
    }

    public class NetworkConnection
    {
        public int connectionId;
        public bool isReady;
    }

    public static class NetworkServer
    {
        public static bool active;
        /// <summary>0 is the host's own connection, 1 the client's.</summary>
        public static List<NetworkConnection> connections = new List<NetworkConnection>();
        internal static Dictionary<uint, NetworkConnection> wladza = new Dictionary<uint, NetworkConnection>();

        /// <summary>Starts the server; the objects already in the scene are the host's.</summary>
        public static bool Listen(int port)
        {
            // The port is ignored and no socket opens, so the call returns true every time,
            // whereas UNet's Listen binds the port and returns false when it cannot.
            Reset();
            active = true;
            connections.Add(new NetworkConnection { connectionId = 0, isReady = true });
            NetworkIdentity.Przypisz(connections[0]);
            return true;
        }

        public static void Reset()
        {
            active = false;
            NetworkClient.active = false;
            connections.Clear();
            wladza.Clear();
        }
    }

    public class NetworkClient
    {
        public static bool active;

        /// <summary>In one process a client joins that process's server; the objects not yet taken are the client's.</summary>
        public void Connect(string adres, int port)
        {
            if (!NetworkServer.active || NetworkServer.connections.Count > 1) return;
            NetworkConnection polaczenie = new NetworkConnection { connectionId = 1, isReady = true };
            NetworkServer.connections.Add(polaczenie);
            NetworkIdentity.Przypisz(polaczenie);
            active = true;
        }
    }

    public static class ClientScene
    {
        /// <summary>The host's own client.</summary>
        public static NetworkClient ConnectLocalServer()
        {
            NetworkClient.active = true;
            return new NetworkClient();
        }
    }

    public class NetworkIdentity : Behaviour
    {
        public NetworkInstanceId netId;
        internal NetworkConnection polaczenie;

        internal static void Przypisz(NetworkConnection polaczenie)
        {
            foreach (GameObject g in Silnik.Obiekty())
                foreach (NetworkIdentity n in g.komponenty.OfType<NetworkIdentity>())
                    if (n.polaczenie == null) n.polaczenie = polaczenie;
        }

        public bool AssignClientAuthority(NetworkConnection polaczenie)
        {
            // No check is made here: the connection is stored, any earlier owner is replaced and
            // true comes back, whereas UNet refuses with false when it is called off the server or
            // for an object that already has an owner.
            NetworkServer.wladza[netId.Value] = polaczenie;
            return true;
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);
        static readonly Dictionary<int, CmdDelegate> komendy = new Dictionary<int, CmdDelegate>(), rpc = new Dictionary<int, CmdDelegate>();

        NetworkIdentity Tozsamosc => GetComponent<NetworkIdentity>();
        NetworkConnection Polaczenie => Tozsamosc ? Tozsamosc.polaczenie : null;

        public bool isServer => NetworkServer.active && Polaczenie != null && Polaczenie.connectionId == 0;
        public bool hasAuthority => Polaczenie != null && (NetworkServer.wladza.TryGetValue(Tozsamosc.netId.Value, out NetworkConnection c) ? c.connectionId == Polaczenie.connectionId : Polaczenie.connectionId == 0);

        public static void RegisterCommandDelegate(Type typ, int hash, CmdDelegate d) => komendy[hash] = d;
        public static void RegisterRpcDelegate(Type typ, int hash, CmdDelegate d) => rpc[hash] = d;

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

        // Every copy of the object with this netId on a client (the host's own included) gets an RPC; the server's copy gets a Command.
        protected void SendRPCInternal(NetworkWriter writer, int kanal, string nazwa) => Dostarcz(writer, rpc, n => n.polaczenie != null);
        // As in UNet, a client sends a Command only for an object it has authority over.
        protected void SendCommandInternal(NetworkWriter writer, int kanal, string nazwa)
        {
            // The channel argument is ignored here, as it is in SendRPCInternal, whereas UNet
            // sends each call on the channel given.
            if (hasAuthority) Dostarcz(writer, komendy, n => n.polaczenie != null && n.polaczenie.connectionId == 0);
            else Debug.LogWarning("Trying to send command for object without authority: " + nazwa);
        }

        static void Dostarcz(NetworkWriter writer, Dictionary<int, CmdDelegate> obsluga, Func<NetworkIdentity, bool> odbiorca)
        {
            byte[] bajty = writer.ToArray();
            NetworkReader naglowek = new NetworkReader(bajty);
            naglowek.ReadInt16();
            naglowek.ReadInt16();
            int hash = (int)naglowek.ReadPackedUInt32();
            NetworkInstanceId id = naglowek.ReadNetworkId();
            int poczatek = naglowek.pozycja;
            List<NetworkBehaviour> cele = Silnik.Obiekty().SelectMany(g => g.komponenty.OfType<NetworkBehaviour>())
                .Where(b => !b.zniszczony && b.Tozsamosc && b.Tozsamosc.netId == id && odbiorca(b.Tozsamosc)).ToList();
            // As in UNet, a receiver's error is the receiver's: logged, and the sender goes on.
            foreach (NetworkBehaviour cel in cele)
            {
                try { obsluga[hash](cel, new NetworkReader(bajty) { pozycja = poczatek }); }
                catch (Exception e) { Silnik.Zglos(e); }
            }
        }
    }

    // Its checksum only tells peers of other builds apart.
    public static class NetworkCRC
    {
        /// <summary>
        /// The empty body keeps nothing, so this stub has no checksum at all, unlike UNet, which
        /// records each behaviour's name and channel count for it.
        /// </summary>
        public static void RegisterBehaviour(string nazwa, int kanal) { }
    }

    public class NetworkWriter
    {
        readonly List<byte> bajty = new List<byte>();

        public byte[] ToArray() => bajty.ToArray();
        public void Write(byte b) => bajty.Add(b);
        public void Write(short s) => bajty.AddRange(BitConverter.GetBytes(s));
        public void Write(ushort s) => bajty.AddRange(BitConverter.GetBytes(s));
        public void Write(float f) => bajty.AddRange(BitConverter.GetBytes(f));
        public void Write(bool b) => bajty.Add((byte)(b ? 1 : 0));
        public void Write(string s)
        {
            byte[] utf = Encoding.UTF8.GetBytes(s ?? "");
            // No length limit is checked here, while UNet's writer throws for a string past its
            // maximum length.
            Write((ushort)utf.Length);
            bajty.AddRange(utf);
        }
        public void Write(Vector3 v) { Write(v.x); Write(v.y); Write(v.z); }
        public void Write(Quaternion q) { Write(q.x); Write(q.y); Write(q.z); Write(q.w); }
        public void Write(NetworkInstanceId id) => WritePackedUInt32(id.Value);

        // One byte up to 240, then longer forms marked by the first byte.
        public void WritePackedUInt32(uint v)
        {
            if (v <= 240) Write((byte)v);
            else if (v <= 2287) { Write((byte)((v - 240) / 256 + 241)); Write((byte)((v - 240) % 256)); }
            else if (v <= 67823) { Write((byte)249); Write((byte)((v - 2288) / 256)); Write((byte)((v - 2288) % 256)); }
            else if (v <= 16777215) { Write((byte)250); Write((byte)v); Write((byte)(v >> 8)); Write((byte)(v >> 16)); }
            else { Write((byte)251); Write((byte)v); Write((byte)(v >> 8)); Write((byte)(v >> 16)); Write((byte)(v >> 24)); }
        }
    }

    public class NetworkReader
    {
        readonly byte[] bajty;
        internal int pozycja;

        public NetworkReader(byte[] bajty) { this.bajty = bajty; }

        public byte ReadByte() => bajty[pozycja++];
        public short ReadInt16() { short s = BitConverter.ToInt16(bajty, pozycja); pozycja += 2; return s; }
        public ushort ReadUInt16() { ushort s = BitConverter.ToUInt16(bajty, pozycja); pozycja += 2; return s; }
        public float ReadSingle() { float f = BitConverter.ToSingle(bajty, pozycja); pozycja += 4; return f; }
        public bool ReadBoolean() => ReadByte() != 0;
        public string ReadString()
        {
            int dlugosc = ReadUInt16();
            string s = Encoding.UTF8.GetString(bajty, pozycja, dlugosc);
            pozycja += dlugosc;
            return s;
        }
        public Vector3 ReadVector3() => new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
        public Quaternion ReadQuaternion() => new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(ReadPackedUInt32());

        public uint ReadPackedUInt32()
        {
            byte a = ReadByte();
            if (a <= 240) return a;
            if (a <= 248) return (uint)(240 + (a - 241) * 256 + ReadByte());
            if (a == 249) { uint h = ReadByte(); return 2288 + h * 256 + ReadByte(); }
            // Every first byte from 251 to 255 reads four bytes here, whereas UNet reads four only
            // after 251 and throws on 252 to 255.
            int n = a == 250 ? 3 : 4;
            uint v = 0;
            for (int i = 0; i < n; i++) v |= (uint)ReadByte() << (8 * i);
            return v;
        }
    }
}
