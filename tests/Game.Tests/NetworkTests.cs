/*
 * Runs the client's real login, role creation, reconnect and keep-alive code against a test server
 * and checks which client events fire and what the player data holds. Most tests use a
 * ServerFixture: Record names the events to count, Login starts a login, and ServerFixture.Pump
 * steps the client until a condition holds or time runs out. Keep-alive timing is driven by
 * stepping the engine clock and calling CData.OnTimer by hand. One test instead answers the login
 * itself through a raw socket peer and then stays silent.
 */
using Network;
using UnityEngine;
using Xunit;

/// <summary>
/// J8 login round trip, J9 reconnect and keep-alive, J10 create role: the real CPlayerInfoData,
/// NetworkMgr, NetClient, reader, sender, cipher and factory against the server stand-in.
/// </summary>
[Collection("Engine")]
public class NetworkTests
{
	[Fact]
	public void J8_NewAccountLogsInAndGetsItsData()
	{
		using (ServerFixture env = new ServerFixture())
		{
			// Events are registered before Login, so replies that arrive early are still counted.
			env.Record("loginLobbyServerSuccess", "loginLobbyServerSuccessQueryDataSuccess");
			env.Login("j8-player");

			Assert.True(ServerFixture.Pump(() => env.Count("loginLobbyServerSuccessQueryDataSuccess") == 1));
			Assert.Equal(1, env.Count("loginLobbyServerSuccess"));
			Assert.True(CData.playerInfo.IsNewRole());
			Assert.True(CData.playerInfo.GetUserID() > 0);
			Assert.Equal("j8-player", CData.playerInfo.GetAccountName());
			Assert.Equal(ServerFixture.StartMoney, CData.playerInfo.unMoney);
		}
	}

	[Fact]
	public void J10_CreateRoleThenTheNextLoginGoesStraightIn()
	{
		using (ServerFixture env = new ServerFixture())
		{
			env.Record("createRoleSuccess", "loginLobbyServerSuccessQueryDataSuccess");
			env.Login("j10-player");
			Assert.True(ServerFixture.Pump(() => env.Count("loginLobbyServerSuccessQueryDataSuccess") == 1));

			CData.playerInfo.QueryCreateRole("Nemo", (uint)Protocol.SEX.SEX_FEMALE);
			Assert.True(ServerFixture.Pump(() => env.Count("createRoleSuccess") == 1));
			Assert.False(CData.playerInfo.IsNewRole());
			Assert.Equal("Nemo", CData.playerInfo.GetUserName());
			Assert.Equal((uint)Protocol.SEX.SEX_FEMALE, CData.playerInfo.nSex);

			// Clearing the client's data stands for a logout; the second login must then find the
			// role saved by the server.
			CData.playerInfo.ClearDataByLogoutServer();
			env.Login("j10-player");
			Assert.True(ServerFixture.Pump(() => env.Count("loginLobbyServerSuccessQueryDataSuccess") == 2));
			Assert.False(CData.playerInfo.IsNewRole());
			Assert.Equal("Nemo", CData.playerInfo.GetUserName());
		}
	}

	[Fact]
	public void J9_TheReconnectPanelTakesTheHallBackFromARestartedServerAndEndsAtTheLoginPageWithoutOne()
	{
		using (Game.Tests.ServerHarness srv = new Game.Tests.ServerHarness("reconnect", false))
		{
			srv.Role("marlin", "Marlin");
			srv.StartGame();
			srv.LoginDirect("marlin");

			// Killed in the hall: the panel tries again; the server back on its port takes the reconnect.
			srv.Server.Stop();
			// With the server stopped while in the hall, the client shows its reconnect panel.
			Assert.True(srv.Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_RECONNECTSERVER_PANEL_ID)));
			srv.RestartServer();
			// Up to 30 s is allowed for a retry to reach the restarted server and close the panel.
			Assert.True(srv.Wait(() => null == CUIManager.singleton.GetUIPanelByID(CUIIDDefine.UI_RECONNECTSERVER_PANEL_ID), 30));
			Assert.Equal("Marlin", CData.playerInfo.GetUserName());
			Game.Tests.ServerHarness.Click(GameObject.Find("UI Root/MainHUDMainPanel(Clone)/BottomRightContainer/BtnStart"));
			// Entering a fight after the reconnect shows the session works and is not only the
			// panel gone.
			Assert.True(srv.Wait(() => Singleton<CSceneManager>.singleton.IsInFightScene() && null != CData.fight.GetSelfFightRole()));

			// Gone for good: the tries run out, "connection lost", and its button leads to the login page.
			srv.Server.Stop();
			const string CONFIRM = "UI Root/CommonConfirmPanel(Clone)/MainPanel/";
			// The 60 s limit covers all the retries running out before the lost-connection dialog
			// appears.
			Assert.True(srv.Wait(() => null != GameObject.Find(CONFIRM + "Texts/Content"), 60));
			Assert.Equal("The connection to the server was lost", GameObject.Find(CONFIRM + "Texts/Content").GetComponent<UILabel>().text);
			Game.Tests.ServerHarness.Click(GameObject.Find(CONFIRM + "Btns/btn_confirm"));
			Assert.True(srv.Wait(() => Singleton<CSceneManager>.singleton.IsInLoginScene() && null != GameObject.Find("UI Root/UserLoginPanel/LoginPage")));
		}
	}

	[Fact]
	public void ReconnectToAServerThatDoesNotKnowTheTokenFails()
	{
		using (ServerFixture env = new ServerFixture())
		{
			env.Record("clientDisconnet", "clientReConnetFail", "loginLobbyServerSuccess");
			env.Login("forgotten");
			Assert.True(ServerFixture.Pump(() => env.Count("loginLobbyServerSuccess") == 1));

			int nPort = env.Port;
			env.StopServer();
			Assert.True(ServerFixture.Pump(() => env.Count("clientDisconnet") == 1));
			// A new server on the same port has no record of the earlier session's token, so the
			// relogin is refused.
			env.StartServer(nPort, false);
			CData.playerInfo.OnReLoginLobbyServer();

			Assert.True(ServerFixture.Pump(() => env.Count("clientReConnetFail") == 1));
			// A login success count still at 1 shows the failed reconnect did not log in again.
			Assert.Equal(1, env.Count("loginLobbyServerSuccess"));
		}
	}

	[Fact]
	public void J9_KeepAliveHoldsTheConnectionWhileTheServerAnswers()
	{
		using (ServerFixture env = new ServerFixture())
		{
			env.Record("clientDisconnet", "loginLobbyServerSuccessQueryDataSuccess");
			env.Login("alive");
			Assert.True(ServerFixture.Pump(() => env.Count("loginLobbyServerSuccessQueryDataSuccess") == 1));

			// Two keep-alive rounds, each answered, span more than the 30 s time-out.
			for (int i = 0; i < 2; i++)
			{
				EngineRuntime.Step(20f);
				CData.OnTimer();
				// A condition that is never true makes Pump run for the full half second, time for
				// the keep-alive answer to arrive.
				ServerFixture.Pump(() => false, 0.5);
			}
			EngineRuntime.Step(15f);
			CData.OnTimer();

			Assert.False(ServerFixture.Pump(() => env.Count("clientDisconnet") > 0, 0.5));
			Assert.True(NetworkMgr.singleton.IsConnect());
		}
	}

	[Fact]
	public void ServerThatStopsAnsweringKeepAliveIsTreatedAsLost()
	{
		using (ServerFixture env = new ServerFixture(false))
		using (RawPeer peer = new RawPeer())
		{
			env.Record("clientDisconnet", "loginLobbyServerSuccess");
			env.UseServer(peer.Port);
			env.Login("silent");
			peer.Accept();
			Assert.True(ServerFixture.Pump(() => NetworkMgr.singleton.IsConnect()));
			// Runs one network step so the queued login request is sent before the peer reads it.
			NetworkMgr.singleton.ProcessClient();
			byte[] raw, body;
			Assert.Equal((ushort)MSGFILTER.LOBBY_LOGIN_REQ, peer.ReadPacket(out raw, out body));

			// A login reply written by hand: login type, user ID 7 and a 32-byte "token" string,
			// enough for the client to report success.
			NetMsgBase reply = new NetMsgBase();
			reply.Init((ushort)MSGFILTER.LOBBY_LOGIN_REQ);
			reply.WriteInt((int)stLogin.TYPE.TYPE_LOGIN);
			reply.WriteInt(7);
			reply.WriteMultiByte("token", 32, NetDefine.PAGE_CODE);
			peer.Send(RawPeer.Frame(reply));
			Assert.True(ServerFixture.Pump(() => env.Count("loginLobbyServerSuccess") == 1));

			// 31 s passes with no keep-alive answer from the peer, past the 30 s time-out, so this
			// timer tick treats the server as lost.
			EngineRuntime.Step(31f);
			CData.OnTimer();

			Assert.True(ServerFixture.Pump(() => env.Count("clientDisconnet") == 1));
		}
	}
}
