using Network;
using Xunit;

/// <summary>
/// The wire format through the client's real NetClient, NetReader, NetSender, cipher and
/// factory, against a bare peer that sends exactly the bytes each case needs.
/// </summary>
[Collection("Engine")]
public class NetworkWireTests
{
	/// <summary>
	/// stUserAuthen in its field order, with the money and name the checks look for.
	/// </summary>
	static NetMsgBase UserAuthen(uint unMoney, string strName)
	{
		NetMsgBase msg = new NetMsgBase();
		msg.Init((ushort)MSGFILTER.LOBBY_USER_AUTHEN_NOTICE);
		msg.WriteUInt(0);
		msg.WriteMultiByte(strName, 128, NetDefine.PAGE_CODE);
		msg.WriteUInt(0);
		msg.WriteUInt(unMoney);
		for (int i = 0; i < 24; i++)
		{
			msg.WriteUInt(0);
		}
		msg.WriteMultiByte(string.Empty, 256, NetDefine.PAGE_CODE);
		return msg;
	}

	/// <summary>
	/// Connects the client to the peer and passes the client's first packet, before which a
	/// server must not send.
	/// </summary>
	static byte[] Handshake(RawPeer peer)
	{
		Assert.True(ServerFixture.Connect(peer.Port));
		peer.Accept();
		CMsgKeepLive msg = new CMsgKeepLive();
		msg.Create();
		NetworkMgr.singleton.SendMsg(msg);
		byte[] raw, body;
		Assert.Equal((ushort)MSGFILTER.KEEP_LIVE, peer.ReadPacket(out raw, out body));
		return raw;
	}

	[Fact]
	public void FirstPacketOfAConnectionIsXoredFromTheStartOfTheKeyTable()
	{
		using (ServerFixture env = new ServerFixture(false))
		using (RawPeer peer = new RawPeer())
		{
			// Header 03 00 00 06 D0 07 (size 6, id 2000) under key bytes B8 70 46 BA 3C 94.
			Assert.Equal(new byte[] { 0xBB, 0x70, 0x46, 0xBC, 0xEC, 0x93 }, Handshake(peer));
		}
	}

	[Fact]
	public void PacketSplitAcrossReadsIsJoined()
	{
		using (ServerFixture env = new ServerFixture(false))
		using (RawPeer peer = new RawPeer())
		{
			Handshake(peer);
			peer.Send(RawPeer.Frame(UserAuthen(4321, "split")), 1, 4, 3, 50);

			Assert.True(ServerFixture.Pump(() => CData.playerInfo.unMoney == 4321));
			Assert.Equal("split", CData.playerInfo.GetUserName());
		}
	}

	[Fact]
	public void BodylessPacketTakesOnlyItsHeader()
	{
		using (ServerFixture env = new ServerFixture(false))
		using (RawPeer peer = new RawPeer())
		{
			env.Record("loginLobbyServerSuccessQueryDataSuccess");
			Handshake(peer);
			NetMsgBase empty = new NetMsgBase();
			empty.Init((ushort)MSGFILTER.LOBBY_USER_AUTHEN_NOTICE);
			byte[] first = RawPeer.Frame(empty, 0);
			byte[] second = RawPeer.Frame(UserAuthen(77, "after"));
			byte[] both = new byte[first.Length + second.Length];
			first.CopyTo(both, 0);
			second.CopyTo(both, first.Length);
			peer.Send(both);

			Assert.True(ServerFixture.Pump(() => env.Count("loginLobbyServerSuccessQueryDataSuccess") == 2));
			Assert.Equal(77u, CData.playerInfo.unMoney);
			Assert.Equal("after", CData.playerInfo.GetUserName());
		}
	}

	[Fact]
	public void MessageTooLargeForTheBufferIsDroppedAndTheNextOneHandled()
	{
		using (ServerFixture env = new ServerFixture(false))
		using (RawPeer peer = new RawPeer())
		{
			env.Record("loginLobbyServerSuccessQueryDataSuccess");
			Handshake(peer);
			byte[] big = new byte[3000];
			RawPeer.Frame(UserAuthen(999, "big")).CopyTo(big, 0);
			big[2] = 3000 >> 8;
			big[3] = 3000 & 0xFF;
			byte[] next = RawPeer.Frame(UserAuthen(55, "small"));
			byte[] both = new byte[big.Length + next.Length];
			big.CopyTo(both, 0);
			next.CopyTo(both, big.Length);
			peer.Send(both);

			Assert.True(ServerFixture.Pump(() => CData.playerInfo.unMoney == 55));
			Assert.False(ServerFixture.Pump(() => env.Count("loginLobbyServerSuccessQueryDataSuccess") > 1, 0.3));
			Assert.Equal("small", CData.playerInfo.GetUserName());
		}
	}
}
