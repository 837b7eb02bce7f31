extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Network;
using UnityEngine;

/// <summary>
/// Shared set-up for tests that talk to the game server: the engine stand-in, a CSDKInterface
/// whose selected server is the server stand-in on a free loopback port, fresh network, scene and
/// player singletons, the newbie-guide and sound managers the player's data goes through, and a
/// recorder of the game's events.
/// </summary>
public sealed class ServerFixture : IDisposable
{
	public const int SERVER_ID = 1;

	private server::GameServer.GameServer m_server;
	private readonly string m_strDir;
	private readonly string m_strAccountsFile;
	private readonly Dictionary<string, MyEventHandler> m_mapRecorder = new Dictionary<string, MyEventHandler>();
	private readonly List<string> m_lstEvent = new List<string>();

	public int Port { get; private set; }

	public static uint StartMoney { get { return server::GameServer.Player.START_MONEY; } }

	public ServerFixture(bool bStartServer = true)
	{
		m_strDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_strDir);
		m_strAccountsFile = Path.Combine(m_strDir, "accounts.json");
		EngineRuntime.Init(m_strDir, m_strDir);

		NetworkMgr.singleton.Release();
		NetworkMgr.ReleaseInstance();
		Singleton<CSceneManager>.ReleaseInstance();
		Singleton<CPlayerInfoData>.ReleaseInstance();
		NetworkMgr.singleton.Init();

		new GameObject("CSDKInterface").AddComponent<CSDKInterface>();
		new GameObject("CNewbieGuideManager").AddComponent<CNewbieGuideManager>();
		GameObject goSound = new GameObject("CSoundManager");
		goSound.AddComponent<AudioSource>();
		goSound.AddComponent<CSoundManager>();
		if (bStartServer)
		{
			StartServer(0, true);
		}
	}

	/// <summary>
	/// (Re)starts the server stand-in; keepAccounts lets it know the accounts of the last run.
	/// </summary>
	public void StartServer(int nPort, bool bKeepAccounts)
	{
		if (!bKeepAccounts && File.Exists(m_strAccountsFile))
		{
			File.Delete(m_strAccountsFile);
		}
		m_server = new server::GameServer.GameServer(nPort, m_strAccountsFile);
		m_server.Log = s => { };
		m_server.Start();
		UseServer(m_server.Port);
	}

	public void StopServer()
	{
		if (m_server != null)
		{
			m_server.Stop();
			m_server = null;
		}
	}

	/// <summary>
	/// Makes 127.0.0.1:nPort the server the login screen has selected.
	/// </summary>
	public void UseServer(int nPort)
	{
		Port = nPort;
		CSDKInterface.singleton.AddServer(new ServerList { nID = SERVER_ID, strName = "local", strIP = "127.0.0.1", nPort = nPort });
		CSDKInterface.singleton.SetServerID(SERVER_ID);
	}

	/// <summary>
	/// Signs the account in as the account-name login does, then logs in to the lobby server.
	/// </summary>
	public void Login(string strAccount)
	{
		CSDKInterface.singleton.LoginResultByNormalLogin(strAccount);
		CData.playerInfo.LoginLobbyServer();
	}

	public void Record(params string[] arrEvent)
	{
		foreach (string strEvent in arrEvent)
		{
			string strName = strEvent;
			MyEventHandler handler = objs => { lock (m_lstEvent) { m_lstEvent.Add(strName); } return null; };
			m_mapRecorder[strName] = handler;
			EventDispatcher.GameWorld.Regist(strName, handler);
		}
	}

	public int Count(string strEvent)
	{
		lock (m_lstEvent)
		{
			return m_lstEvent.FindAll(s => s == strEvent).Count;
		}
	}

	public void ClearEvents()
	{
		lock (m_lstEvent)
		{
			m_lstEvent.Clear();
		}
	}

	/// <summary>
	/// Runs the client's network tick, as CGameApp.Update does, until the condition holds.
	/// </summary>
	public static bool Pump(Func<bool> cond, double dSeconds = 5)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(dSeconds);
		while (DateTime.UtcNow < end)
		{
			NetworkMgr.singleton.ProcessClient();
			if (cond())
			{
				return true;
			}
			Thread.Sleep(5);
		}
		return false;
	}

	/// <summary>
	/// Connects the client straight to a port and waits until the connection is up and its
	/// cipher reset, which happens in the tick that reports it.
	/// </summary>
	public static bool Connect(int nPort)
	{
		NetworkMgr.singleton.ConnectServer(new ServerList { strIP = "127.0.0.1", nPort = nPort });
		bool bConnected = Pump(() => NetworkMgr.singleton.IsConnect());
		NetworkMgr.singleton.ProcessClient();
		return bConnected;
	}

	public void Dispose()
	{
		foreach (KeyValuePair<string, MyEventHandler> pair in m_mapRecorder)
		{
			EventDispatcher.GameWorld.UnRegist(pair.Key, pair.Value);
		}
		NetworkMgr.singleton.Release();
		StopServer();
		try { Directory.Delete(m_strDir, true); } catch (Exception) { }
	}
}

/// <summary>
/// A bare peer for the wire-format tests: accepts one client and exchanges raw frames with it,
/// XORed with its own TEncryptServer positions as the server stand-in does.
/// </summary>
public sealed class RawPeer : IDisposable
{
	private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
	private readonly TEncryptServer m_cipher = new TEncryptServer();
	private TcpClient m_client;
	private NetworkStream m_stream;

	public RawPeer()
	{
		m_listener.Start();
		m_cipher.StartService();
	}

	public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

	public void Accept()
	{
		m_client = m_listener.AcceptTcpClient();
		m_stream = m_client.GetStream();
		m_stream.ReadTimeout = 5000;
	}

	/// <summary>
	/// Reads one packet; raw is what came over the wire, body the decrypted body.
	/// </summary>
	public ushort ReadPacket(out byte[] raw, out byte[] body)
	{
		byte[] head = ReadExactly(6);
		byte[] plainHead = (byte[])head.Clone();
		m_cipher.Decrypt(plainHead, plainHead.Length);
		int nSize = Math.Max(6, (plainHead[2] << 8) | plainHead[3]);
		body = ReadExactly(nSize - 6);
		raw = new byte[nSize];
		head.CopyTo(raw, 0);
		body.CopyTo(raw, 6);
		m_cipher.Decrypt(body, body.Length);
		return (ushort)(plainHead[4] | (plainHead[5] << 8));
	}

	/// <summary>
	/// The frame of a message as the client's NetSender lays it out, not yet encrypted.
	/// </summary>
	public static byte[] Frame(NetMsgBase msg, int nDeclaredSize = -1)
	{
		int nSize = (ushort)msg.GetSize();
		int nDeclared = nDeclaredSize < 0 ? nSize : nDeclaredSize;
		byte[] data = new byte[nSize];
		data[0] = 0x03;
		data[1] = 0x00;
		data[2] = (byte)(nDeclared >> 8);
		data[3] = (byte)nDeclared;
		data[4] = (byte)msg.GetMsgType();
		data[5] = (byte)((ushort)msg.GetMsgType() >> 8);
		Array.Copy(msg.m_szBuf, 0, data, 6, nSize - 6);
		return data;
	}

	/// <summary>
	/// Encrypts the frames in order and writes them in pieces of the given sizes (the rest in
	/// one), pausing between pieces so the client reads them apart.
	/// </summary>
	public void Send(byte[] plain, params int[] arrPiece)
	{
		byte[] data = (byte[])plain.Clone();
		m_cipher.Encrypt(data, data.Length);
		int nPos = 0;
		foreach (int nPiece in arrPiece)
		{
			m_stream.Write(data, nPos, nPiece);
			m_stream.Flush();
			nPos += nPiece;
			Thread.Sleep(30);
		}
		m_stream.Write(data, nPos, data.Length - nPos);
	}

	public void CloseClient()
	{
		m_client.Close();
	}

	byte[] ReadExactly(int nLen)
	{
		byte[] buf = new byte[nLen];
		int nPos = 0;
		while (nPos < nLen)
		{
			int nRead = m_stream.Read(buf, nPos, nLen - nPos);
			if (nRead <= 0)
			{
				throw new IOException("peer closed");
			}
			nPos += nRead;
		}
		return buf;
	}

	public void Dispose()
	{
		if (m_client != null)
		{
			m_client.Close();
		}
		m_listener.Stop();
	}
}
