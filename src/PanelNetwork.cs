/*
 * Two-player link over Unity's UNET. The host waits for the second connection, gives it authority
 * over this object and sends the map choice with RpcPoczatek. Every peer then finds the local car
 * (the Player with Fizyka) and the remote one. Once both peers have called WlaczRozpoczecieMapy,
 * each side streams its car's pose and wheel angles every fixed step: the client by command, the
 * host by RPC. PozycjaGracza eases the remote car toward the last received pose.
 * WlaczZakonczenieRozgrywki ends the match the same way, by RPC from the host or command from the
 * client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
[Serializable]
public partial class PanelNetwork : NetworkBehaviour
{
	public Kamera kamera;
	private int liczba;
	/// <summary>
	/// Interpolation progress toward obrotCel and obrotKolaCel; UstawGracz resets it to 0 and
	/// PozycjaGracza raises it to at most 1.
	/// </summary>
	private float etap;
	private Quaternion obrotCel;
	private Quaternion[] obrotKolaCel;
	private Vector3 pozycjaCel;
	private Vector3 pozycjaGracza;
	private Vector3 predkosc;
	private Transform gracz;
	private Transform graczOnline;
	private Transform[] kolo;
	private Transform[] koloOnline;
	private bool wyslanoMape;
	private bool wystartowano;
	/// <summary>
	/// Message keys that the static constructor fills in; incoming messages are routed to handlers
	/// by these values, so they must match on both peers.
	/// </summary>
	private static int kRpcRpcPoczatek;
	private static int kCmdCmdSynchro;
	private static int kRpcRpcSynchro;
	private static int kCmdCmdRozpoczecieMapy;
	private static int kRpcRpcRozpoczecieMapy;
	private static int kCmdCmdZakonczenieRozgrywki;
	private static int kRpcRpcZakonczenieRozgrywki;
	/// <summary>
	/// Each car has four wheels, so the wheel arrays hold exactly four entries.
	/// </summary>
	public PanelNetwork()
	{
		obrotKolaCel = new Quaternion[4];
		kolo = new Transform[4];
		koloOnline = new Transform[4];
	}
	/// <summary>
	/// Runs only on the host until wyslanoMape is set. Connection index 1 is the second player, and
	/// the map is sent only after it is ready, so the RPC isn't missed.
	/// </summary>
	public virtual void Update()
	{
		if (!wyslanoMape && isServer && NetworkServer.connections.Count > 1)
		if (NetworkServer.connections[1].isReady)
		{
			this.GetComponent<NetworkIdentity>().AssignClientAuthority(NetworkServer.connections[1]);
			CallRpcPoczatek(Panel.rodzajMapa, Panel.typ, Panel.id);
			wyslanoMape = true;
		}
	}
	[ClientRpc]
	public virtual void RpcPoczatek(string rodzajMapa, string typ, int id)
	{
		kamera.start = true;
		// The host already set it when sending; a client's copy never sends.
		wyslanoMape = true;
		Panel.rodzajMapa = rodzajMapa;
		Panel.typ = typ;
		Panel.edytor = false;
		Panel.id = id;
		// mapaNazwa is the three values joined with no separator, e.g. "A" + "B" + 3 gives "AB3".
		Panel.mapaNazwa = rodzajMapa + typ + id;
		this.StartCoroutine(ZnajdzGracz());
	}
	/// <summary>
	/// Waits three frames so the spawned cars exist before searching. The one with a Fizyka
	/// component is treated as local and any other Player as remote. Wheels are children 1 to 4 of
	/// each car's first child.
	/// </summary>
	public virtual IEnumerator ZnajdzGracz()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		GameObject[] gracze = GameObject.FindGameObjectsWithTag("Player");
		for (int j = 0; j < gracze.Length; j++)
		{
			GameObject obiekt = gracze[j];
			if (!obiekt.GetComponent<Fizyka>())
				graczOnline = obiekt.transform;
			else
				gracz = obiekt.transform;
		}
		for (int i = 0; i < 4; i++)
		{
			koloOnline[i] = graczOnline.GetChild(0).GetChild(1 + i);
		}
		for (int i = 0; i < 4; i++)
		{
			kolo[i] = gracz.GetChild(0).GetChild(1 + i);
		}
		// Blocks until RpcRozpoczecieMapy has counted both peers, so no pose is streamed before
		// the match starts.
		while (!wystartowano)
			yield return new WaitForEndOfFrame();
		// The client sends its pose to the host by command; the host broadcasts its own by RPC.
		if (!isServer)
			this.StartCoroutine(SynchroClient());
		else
			this.StartCoroutine(SynchroHost());
		this.StartCoroutine(PozycjaGracza());
		// The remote car starts at the pose that TworzPola stored in kamera, so it isn't drawn at
		// its spawn position before the first update arrives.
		graczOnline.position = kamera.pozycjaMulti;
		graczOnline.rotation = kamera.obrotMulti;
		pozycjaGracza = kamera.pozycjaMulti;
		pozycjaCel = pozycjaGracza;
	}
	/// <summary>
	/// Once per fixed step, collects each wheel's rolling angle (local Z) and, for the first two
	/// wheels only, the steering angle (local Y), then sends them with the car's pose.
	/// </summary>
	public virtual IEnumerator SynchroClient()
	{
		while (true)
		{
			float[] obrotKola = new float[4];
			float[] obrotSkret = new float[2];
			for (int i = 0; i < 4; i++)
			{
				obrotKola[i] = kolo[i].localEulerAngles.z;
				if (i < 2)
					obrotSkret[i] = kolo[i].localEulerAngles.y;
			}
			CallCmdSynchro(gracz.rotation, gracz.position, obrotKola, obrotSkret);
			yield return new WaitForFixedUpdate();
		}
	}
	[Command]
	public virtual void CmdSynchro(Quaternion obrot, Vector3 pozycja, float[] obrotKola, float[] obrotSkret)
	{
		UstawGracz(obrot, pozycja, obrotKola, obrotSkret);
	}
	/// <summary>
	/// Runs every fixed step. etap grows by 0.125, so eight steps after an update it reaches 1 and
	/// the remote car matches the target exactly. Each earlier Lerp starts from the already-moved
	/// rotation, so the car closes in faster than a straight line.
	/// </summary>
	public virtual IEnumerator PozycjaGracza()
	{
		while (true)
		{
			etap +=  0.125f;
			if (etap > 1)
				etap = 1;
			graczOnline.rotation = Quaternion.Lerp(graczOnline.rotation, obrotCel, etap);
			for (int i = 0; i < 4; i++)
			koloOnline[i].localRotation = Quaternion.Lerp(koloOnline[i].localRotation, obrotKolaCel[i], etap);
			yield return new WaitForFixedUpdate();
		}
	}
	/// <summary>
	/// Applies one received update: the position snaps at once, while the car and wheel rotations
	/// only set targets for PozycjaGracza and restart its blend.
	/// </summary>
	public virtual void UstawGracz(Quaternion obrot, Vector3 pozycja, float[] obrotKola, float[] obrotSkret)
	{
		obrotCel = obrot;
		etap = 0;
		graczOnline.position = pozycja;
		for (int i = 0; i < 4; i++)
		{
			float Y = 0;
			// Only the first two wheels carry a steering angle; the other two get Y = 0, so they
			// only roll about Z.
			if (i < 2)
				Y = obrotSkret[i];
			obrotKolaCel[i] = Quaternion.Euler(0, Y, obrotKola[i]);
		}
	}
	public virtual IEnumerator SynchroHost()
	{
		while (true)
		{
			float[] obrotKola = new float[4];
			float[] obrotSkret = new float[2];
			for (int i = 0; i < 4; i++)
			{
				obrotKola[i] = kolo[i].localEulerAngles.z;
				if (i < 2)
					obrotSkret[i] = kolo[i].localEulerAngles.y;
			}
			CallRpcSynchro(gracz.rotation, gracz.position, obrotKola, obrotSkret);
			yield return new WaitForFixedUpdate();
		}
	}
	/// <summary>
	/// The host is also a client and receives its own broadcast; it returns early so that it
	/// doesn't apply its own pose to the remote car.
	/// </summary>
	[ClientRpc]
	public virtual void RpcSynchro(Quaternion obrot, Vector3 pozycja, float[] obrotKola, float[] obrotSkret)
	{
		if (isServer)
			return;
		UstawGracz(obrot, pozycja, obrotKola, obrotSkret);
	}
	/// <summary>
	/// Each peer calls this once when ready. Either way, it results in one RpcRozpoczecieMapy on
	/// every client.
	/// </summary>
	public virtual void WlaczRozpoczecieMapy()
	{
		if (isServer)
			CallRpcRozpoczecieMapy();
		else
			CallCmdRozpoczecieMapy();
	}
	[Command]
	public virtual void CmdRozpoczecieMapy()
	{
		CallRpcRozpoczecieMapy();
	}
	/// <summary>
	/// liczba counts these RPCs per peer. The start happens only when it equals 2, that is, once
	/// both players have reported; a third call doesn't start it again.
	/// </summary>
	[ClientRpc]
	public virtual void RpcRozpoczecieMapy()
	{
		liczba = liczba + 1;
		if (liczba == 2)
		{
			kamera.start = true;
			wystartowano = true;
		}
	}
	/// <summary>
	/// The host broadcasts, and a client that holds authority asks the host to do so. A peer with
	/// neither can't reach the others, so it restores normal time and loads scene 0 on its own.
	/// </summary>
	public virtual void WlaczZakonczenieRozgrywki(bool wartosc)
	{
		if (isServer)
			CallRpcZakonczenieRozgrywki(wartosc);
		else if (hasAuthority)
			CallCmdZakonczenieRozgrywki(wartosc);
		else
		{
			Time.timeScale = 1;
			UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		}
	}
	[Command]
	public virtual void CmdZakonczenieRozgrywki(bool wartosc)
	{
		CallRpcZakonczenieRozgrywki(wartosc);
	}
	[ClientRpc]
	public virtual void RpcZakonczenieRozgrywki(bool wartosc)
	{
		kamera.RozpocznijOdczekaj(wartosc);
	}
	public virtual void Main()
	{
	}
	private void UNetVersion()
	{
	}
	/// <summary>
	/// Command handlers run only where a server is active. They read arguments in the same order
	/// the client wrote them: rotation, position, then the two float arrays.
	/// </summary>
	protected static void InvokeCmdCmdSynchro(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdSynchro called on client.");
			return;
		}
		((PanelNetwork)obj).CmdSynchro(reader.ReadQuaternion(), reader.ReadVector3(), Unity.GeneratedNetworkCode._ReadArraySingle_None(reader), Unity.GeneratedNetworkCode._ReadArraySingle_None(reader));
	}
	protected static void InvokeCmdCmdRozpoczecieMapy(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdRozpoczecieMapy called on client.");
			return;
		}
		((PanelNetwork)obj).CmdRozpoczecieMapy();
	}
	protected static void InvokeCmdCmdZakonczenieRozgrywki(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdZakonczenieRozgrywki called on client.");
			return;
		}
		((PanelNetwork)obj).CmdZakonczenieRozgrywki(reader.ReadBoolean());
	}
	/// <summary>
	/// RPC handlers run only on active clients. The id was written as a packed uint and is cast
	/// back to int.
	/// </summary>
	protected static void InvokeRpcRpcPoczatek(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcPoczatek called on server.");
			return;
		}
		((PanelNetwork)obj).RpcPoczatek(reader.ReadString(), reader.ReadString(), (int)reader.ReadPackedUInt32());
	}
	protected static void InvokeRpcRpcSynchro(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSynchro called on server.");
			return;
		}
		((PanelNetwork)obj).RpcSynchro(reader.ReadQuaternion(), reader.ReadVector3(), Unity.GeneratedNetworkCode._ReadArraySingle_None(reader), Unity.GeneratedNetworkCode._ReadArraySingle_None(reader));
	}
	protected static void InvokeRpcRpcRozpoczecieMapy(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcRozpoczecieMapy called on server.");
			return;
		}
		((PanelNetwork)obj).RpcRozpoczecieMapy();
	}
	protected static void InvokeRpcRpcZakonczenieRozgrywki(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcZakonczenieRozgrywki called on server.");
			return;
		}
		((PanelNetwork)obj).RpcZakonczenieRozgrywki(reader.ReadBoolean());
	}
	/// <summary>
	/// The outgoing RPC senders work only on an active server. Each writes a header, the message
	/// key, this object's netId and then the arguments in the order the matching Invoke handler
	/// reads them.
	/// </summary>
	public void CallRpcPoczatek(string rodzajMapa, string typ, int id)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcPoczatek called on client.");
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)2);
		writer.WritePackedUInt32((uint)kRpcRpcPoczatek);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(rodzajMapa);
		writer.Write(typ);
		writer.WritePackedUInt32((uint)id);
		SendRPCInternal(writer, 0, "RpcPoczatek");
	}
	public void CallRpcSynchro(Quaternion obrot, Vector3 pozycja, float[] obrotKola, float[] obrotSkret)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSynchro called on client.");
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)2);
		writer.WritePackedUInt32((uint)kRpcRpcSynchro);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(obrot);
		writer.Write(pozycja);
		Unity.GeneratedNetworkCode._WriteArraySingle_None(writer, obrotKola);
		Unity.GeneratedNetworkCode._WriteArraySingle_None(writer, obrotSkret);
		SendRPCInternal(writer, 0, "RpcSynchro");
	}
	public void CallRpcRozpoczecieMapy()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcRozpoczecieMapy called on client.");
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)2);
		writer.WritePackedUInt32((uint)kRpcRpcRozpoczecieMapy);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(writer, 0, "RpcRozpoczecieMapy");
	}
	public void CallRpcZakonczenieRozgrywki(bool wartosc)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcZakonczenieRozgrywki called on client.");
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)2);
		writer.WritePackedUInt32((uint)kRpcRpcZakonczenieRozgrywki);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(wartosc);
		SendRPCInternal(writer, 0, "RpcZakonczenieRozgrywki");
	}
	/// <summary>
	/// Pairs each message key with its handler for this type. A message whose key isn't registered
	/// here can't reach these methods.
	/// </summary>
	static PanelNetwork()
	{
		PanelNetwork.kCmdCmdSynchro = 2045061600;
		NetworkBehaviour.RegisterCommandDelegate(typeof(PanelNetwork), PanelNetwork.kCmdCmdSynchro, new NetworkBehaviour.CmdDelegate(PanelNetwork.InvokeCmdCmdSynchro));
		PanelNetwork.kCmdCmdRozpoczecieMapy = 651555520;
		NetworkBehaviour.RegisterCommandDelegate(typeof(PanelNetwork), PanelNetwork.kCmdCmdRozpoczecieMapy, new NetworkBehaviour.CmdDelegate(PanelNetwork.InvokeCmdCmdRozpoczecieMapy));
		PanelNetwork.kCmdCmdZakonczenieRozgrywki = 985151503;
		NetworkBehaviour.RegisterCommandDelegate(typeof(PanelNetwork), PanelNetwork.kCmdCmdZakonczenieRozgrywki, new NetworkBehaviour.CmdDelegate(PanelNetwork.InvokeCmdCmdZakonczenieRozgrywki));
		PanelNetwork.kRpcRpcPoczatek = 1703530159;
		NetworkBehaviour.RegisterRpcDelegate(typeof(PanelNetwork), PanelNetwork.kRpcRpcPoczatek, new NetworkBehaviour.CmdDelegate(PanelNetwork.InvokeRpcRpcPoczatek));
		PanelNetwork.kRpcRpcSynchro = 519383370;
		NetworkBehaviour.RegisterRpcDelegate(typeof(PanelNetwork), PanelNetwork.kRpcRpcSynchro, new NetworkBehaviour.CmdDelegate(PanelNetwork.InvokeRpcRpcSynchro));
		PanelNetwork.kRpcRpcRozpoczecieMapy = -607328214;
		NetworkBehaviour.RegisterRpcDelegate(typeof(PanelNetwork), PanelNetwork.kRpcRpcRozpoczecieMapy, new NetworkBehaviour.CmdDelegate(PanelNetwork.InvokeRpcRpcRozpoczecieMapy));
		PanelNetwork.kRpcRpcZakonczenieRozgrywki = -139193115;
		NetworkBehaviour.RegisterRpcDelegate(typeof(PanelNetwork), PanelNetwork.kRpcRpcZakonczenieRozgrywki, new NetworkBehaviour.CmdDelegate(PanelNetwork.InvokeRpcRpcZakonczenieRozgrywki));
		NetworkCRC.RegisterBehaviour("PanelNetwork", 0);
	}
	/// <summary>
	/// No state goes through serialization; all traffic uses the commands and RPCs above.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		return false;
	}
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
	}
}
