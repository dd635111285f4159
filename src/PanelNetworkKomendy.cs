/*
 * Sends three Commands from the client side of a networked object, and all three follow the same
 * path. A caller where no client is running gets only an error log. On a host, where isServer is
 * true, the Command method runs directly with no serialization. Otherwise the header, the
 * Command's hash, the object's netId and the arguments are written in that order and sent on
 * channel 0. Because the reader consumes them in sequence, this write order is the wire format.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The Command senders: on the host the Command runs at once, a client sends it to the server.
/// </summary>
public partial class PanelNetwork
{
	public void CallCmdSynchro(Quaternion obrot, Vector3 pozycja, float[] obrotKola, float[] obrotSkret)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSynchro called on server.");
			return;
		}
		if (isServer)
		{
			CmdSynchro(obrot, pozycja, obrotKola, obrotSkret);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		// Message header as in the RPC senders, with message type 5 (Command).
		writer.Write((short)0);
		writer.Write((short)5);
		// The packed hash of the Command picks which method the server runs, and the netId written
		// next picks the object it runs on.
		writer.WritePackedUInt32((uint)kCmdCmdSynchro);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(obrot);
		writer.Write(pozycja);
		Unity.GeneratedNetworkCode._WriteArraySingle_None(writer, obrotKola);
		Unity.GeneratedNetworkCode._WriteArraySingle_None(writer, obrotSkret);
		SendCommandInternal(writer, 0, "CmdSynchro");
	}
	public void CallCmdRozpoczecieMapy()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdRozpoczecieMapy called on server.");
			return;
		}
		if (isServer)
		{
			CmdRozpoczecieMapy();
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)5);
		writer.WritePackedUInt32((uint)kCmdCmdRozpoczecieMapy);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(writer, 0, "CmdRozpoczecieMapy");
	}
	public void CallCmdZakonczenieRozgrywki(bool wartosc)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdZakonczenieRozgrywki called on server.");
			return;
		}
		if (isServer)
		{
			CmdZakonczenieRozgrywki(wartosc);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)5);
		writer.WritePackedUInt32((uint)kCmdCmdZakonczenieRozgrywki);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(wartosc);
		SendCommandInternal(writer, 0, "CmdZakonczenieRozgrywki");
	}
}
