using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The config tables as the game loads them: CGameApp.InitEnv, then SingletonConfig finds each file
/// through CVersionManager in the shipped data folder (the repository's data/) or, first, in the
/// persistent Version folder (a fresh temporary folder per test).
/// </summary>
[Collection("Engine")]
public class ConfigTests : IDisposable
{
	private readonly string m_strPersistent;

	public ConfigTests()
	{
		m_strPersistent = Path.Combine(Path.GetTempPath(), "game-tests-config-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_strPersistent);
		EngineRuntime.Init(Game.Tests.GameHarness.DataPath, m_strPersistent);
		GameObject go = new GameObject("GameApp");
		go.AddComponent<CSDKInterface>();
		go.AddComponent<CGameApp>();
		CGameApp.singleton.InitEnv();
	}

	// The tables read from the test's own update files are dropped, so later tests load the shipped ones.
	public void Dispose()
	{
		CNameConfig.ReleaseInstance();
		CXMLVIPConfig.ReleaseInstance();
		CXMLConfigConfig.ReleaseInstance();
		Directory.Delete(m_strPersistent, true);
	}

	private void WriteUpdate(string strFileName, byte[] bytes)
	{
		string strDir = Path.Combine(m_strPersistent, "Version", "Config");
		Directory.CreateDirectory(strDir);
		File.WriteAllBytes(Path.Combine(strDir, strFileName), bytes);
	}

	[Fact]
	public void CsvTablesParseTheShippedFiles()
	{
		// config.csv goes through the GB18030 conversion, fish_visual.csv is read as UTF-8.
		CConfigConfig.ReleaseInstance();
		CFishVisualConfig.ReleaseInstance();

		Assert.Equal(101, CConfigConfig.singleton.GetConfigUnit(CConfigConfig.EXCHANGE_ITEM_ID).nData1);
		Assert.True(CConfigConfig.singleton.IsFunOpen(CConfigConfig.FUN_TYPE_SHOP));
		CFishVisualUnitConfig boss = CFishVisualConfig.singleton.GetData(6);
		Assert.Equal(100, boss.nGoldNum);
		Assert.Equal("Raise your bet to catch me", boss.strBetNotify);
	}

	[Fact]
	public void XmlTablesParseTheShippedFiles()
	{
		CXMLItemConfig.ReleaseInstance();
		CXMLRechargerConfig.ReleaseInstance();
		CXMLSkillConfig.ReleaseInstance();

		Assert.Equal("Fish ticket", CXMLItemConfig.singleton.GetSingleItem(101).strOne);
		// The month card is the Play gold pack with id 10.
		Assert.Equal(10, CXMLRechargerConfig.singleton.GetMonthCardData());
		Assert.Equal("Rage", CXMLSkillConfig.singleton.GetSkillConfigBySkillID(CConfigConfig.singleton.GetKuangBaoSkillID1()).strName);
	}

	[Fact]
	public void FishPathsInflateAndReadBigEndianRecords()
	{
		CFishPathConfig.ReleaseInstance();

		TrackPoint first = CFishPathConfig.singleton.GetTrackInfoByID(1).vTrackPoint[0];
		Assert.Equal(-450, first.sX);
		Assert.Equal(300, CFishPathConfig.singleton.GetTrackInfoAmountByID(1));
		Assert.Equal(3, CFishPathConfig.singleton.GetFishScriptFrameByID(1).Count);
		List<FishInSwatch> swatch = CFishPathConfig.singleton.GetFishInSwatchByID(1);
		Assert.Equal(100, (int)swatch[2].m_ucFishType);
		Assert.Equal(4, CFishPathConfig.singleton.GetFishInLineupByID(1).vcFishLineup.Count);
	}

	[Fact]
	public void GetStrFindsKeysAndFallsBackAsTheCodeSays()
	{
		CStringConfig.ReleaseInstance();

		Assert.Equal("Purchase complete", CStringConfig.singleton.GetStr("buySuccess"));
		Assert.Equal("Rank 2 to 5", CStringConfig.singleton.FormatStr("rankingReward2", 2, 5));
		// A key present with an empty value does not fall back to localization.
		Assert.Equal(string.Empty, CStringConfig.singleton.GetStr("loadingBg"));
		// Too few arguments for the format give empty text.
		Assert.Equal(string.Empty, CStringConfig.singleton.FormatStr("rankingReward2", 2));
		// An unknown key falls back to the "Cof_" localization term, which does not exist here.
		Assert.True(string.IsNullOrEmpty(CStringConfig.singleton.GetStr("noSuchKey")));
	}

	[Fact]
	public void DownloadedTableInThePersistentFolderIsReadFirst()
	{
		// name.csv is a GB18030 table: InitEnv registered the code pages that decode it.
		Encoding gb18030 = CodePagesEncodingProvider.Instance.GetEncoding("gb18030");
		WriteUpdate("name.csv", gb18030.GetBytes("id,type,word\n1,1,王\n2,2,伟\n"));
		CNameConfig.ReleaseInstance();

		Assert.Equal("王伟", CNameConfig.singleton.GetRandomName(0));
	}

	[Fact]
	public void MissingFileIsNotLoaded()
	{
		string strPath = "unchanged";
		Assert.False(CVersionManager.singleton.IsResFileExist("Config/missing.xml", ref strPath));
		Assert.Equal("unchanged", strPath);

		Assert.NotNull(CNameConfig.singleton);
		Assert.False(CNameConfig.LoadConfigData("missing.csv"));
	}

	[Fact]
	public void ChildlessElementIsLoadedWithTheRowsAfterIt()
	{
		// The second <vip> has no child.
		WriteUpdate("vip.xml", Encoding.UTF8.GetBytes(
			"<root><vip lv=\"1\" dec=\"a\" special_dec=\"b\"><vipGive id=\"1\" itemId=\"0\" num=\"5\" bind=\"1\"/></vip>"
			+ "<vip lv=\"2\" dec=\"a\" special_dec=\"b\"/><vip lv=\"3\" dec=\"a\" special_dec=\"b\"><vipGive id=\"1\"/></vip></root>"));
		CXMLVIPConfig.ReleaseInstance();

		List<CXMLVIPUnitConfig> lstVip = CXMLVIPConfig.singleton.GetAllVipData();
		Assert.Equal(new[] { 1, 2, 3 }, lstVip.Select(v => v.VipLevel));
	}

	[Fact]
	public void AConfigXmlThatStopsLoadingSaysWhy()
	{
		// A fractional camera coordinate ends the load of config.xml.
		WriteUpdate("config.xml", Encoding.UTF8.GetBytes("<root><camera pos=\"0,1.5,0\"/></root>"));
		CXMLConfigConfig.ReleaseInstance();
		List<string> lstLog = new List<string>();
		Action<string> oldLog = EngineRuntime.LogHandler;
		EngineRuntime.LogHandler = s => lstLog.Add(s);
		try
		{
			Assert.NotNull(CXMLConfigConfig.singleton);
		}
		finally
		{
			EngineRuntime.LogHandler = oldLog;
		}
		Assert.Contains(lstLog, s => s.Contains("config.xml exception"));
	}
}

/// <summary>
/// J14: what the game writes to Setting.ltr and PlayerPrefs in the persistent folder is there at the next start,
/// and the player's saved settings are applied once the player has logged in.
/// </summary>
[Collection("Engine")]
public class LocalSettingsTests
{
	const string HUD = "UI Root/MainHUDMainPanel(Clone)/";

	[Fact]
	public void J14_SettingsAndPlayerPrefsSurviveARestart()
	{
		string strPersistent = Path.Combine(Path.GetTempPath(), "game-tests-settings-" + Guid.NewGuid().ToString("N"));
		using (Game.Tests.ServerHarness srv = new Game.Tests.ServerHarness("settings", false))
		{
			try
			{
				srv.Role("sue", "Sue");
				// A new program's fight data, with its effects on.
				Singleton<CFightData>.ReleaseInstance();
				srv.StartGame(strPersistent);
				// The login accepts the agreement and remembers server 1.
				srv.LoginDirect("sue");
				Assert.True(UICamera.Click(GameObject.Find(HUD + "TopRightContainer/BtnSet")));
				Assert.True(srv.Wait(() => CUIManager.singleton.IsUIPanelVisiableByID(CUIIDDefine.UI_SYSTEM_SET_PANEL_ID)));
				GameObject.Find("UI Root/SystemSetPanel(Clone)/system/music/Scroll Bar").GetComponent<UIScrollBar>().value = 0.25f;
				Assert.True(UICamera.Click(GameObject.Find("UI Root/SystemSetPanel(Clone)/system/Effects/BtnEffects")));
				Assert.False(CData.fight.IsOnGameEffect());
				// What the game's two-minute write does.
				Singleton<CLocalDataManager>.singleton.SaveSettingRightNow();
				srv.Game.Dispose();

				Singleton<CFightData>.ReleaseInstance();
				srv.StartGame(strPersistent);
				srv.Game.ToLoginScene();
				srv.Game.Step(1f);
				Assert.Equal(1, Singleton<CLocalDataManager>.singleton.GetServerID());
				Assert.Contains(1, Singleton<CLocalDataManager>.singleton.GetLoginServerIDList());
				Assert.True(UserAgreement.IsUserAgreementAccepted());
				srv.LoginDirect("sue");
				Assert.Equal(0.25f, CSoundManager.singleton.musicVolume);
				Assert.False(CData.fight.IsOnGameEffect());
			}
			finally
			{
				Directory.Delete(strPersistent, true);
			}
		}
	}
}
