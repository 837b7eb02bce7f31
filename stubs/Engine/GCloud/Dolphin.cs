// Stand-in for the GCloud SDK start-up (IGCloud, InitializeInfo) and its Dolphin updater
// (GCloud.Dolphin): the version check and download the update gate (DolphinMgr) drives.
//
// The updater speaks plain HTTP (HttpClient) to the address the game gives in
// UpdateInitInfo.gameUpdateUrl ("http://" is put in front when it has no scheme):
//   GET <gameUpdateUrl>/dolphin/check?kind=program|source&version=<current>&channel=<updateChannelId>
//       &user=<userId>&world=<worldId>&gray=0|1
//   answer, a JSON object: {"newest":bool, "version":string, "force":bool, "size":number,
//                           "url":string (the package to fetch when not newest), "userDefine":string}
// The check starts with StartUpdateService and ends in OnNoticeNewVersionInfo. Continue() then
// fetches "url": a program package is saved under GetUpdateTempPath() and handed to
// OnNoticeInstallApk; a source package (a zip) is unpacked into GetUpdateSourceSavePath(), then
// OnNoticeChangeSourceVersion and OnNoticeUpdateSuccess follow. A failed request is reported with a
// Retry message box; Continue() then repeats it. Callbacks run on the caller's thread, inside
// DriveUpdateService, as the SDK delivers them.
// Only loopback addresses are called. Any other address is not contacted: the updater says so in
// its progress message and reports no update (the current version as the newest). There is no
// installed package to extract on first run, so the first-extract request is not acted on.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GCloud
{
	public class InitializeInfo
	{
		public int gameId;
		public string gameKey;

		public InitializeInfo(int gameId, string gameKey)
		{
			this.gameId = gameId;
			this.gameKey = gameKey;
		}
	}

	public class IGCloud
	{
		private static readonly IGCloud s_instance = new IGCloud();
		private InitializeInfo m_info;

		public static IGCloud Instance
		{
			get { return s_instance; }
		}

		public void Initialize(InitializeInfo info)
		{
			m_info = info;
		}
	}
}

namespace GCloud.Dolphin
{
	public enum UpdateInitType
	{
		UpdateInitType_Normal,
		UpdateInitType_OnlyProgram,
		UpdateInitType_OnlySource,
	}

	public enum UpdateType
	{
		UpdateType_Program,
		UpdateType_Source,
	}

	public enum MessageBoxType
	{
		MessageBoxType_Retry,
	}

	public enum StringInitType
	{
		English,
	}

	public class UpdateInitInfo
	{
		public UpdateInitType updateInitType;
		public string gameUpdateUrl;
		public uint updateChannelId;
		public string userId;
		public string worldId;
		public bool grayUpdate;
	}

	public class NewVersionInfo
	{
		public UpdateType updateType;
		public bool isCurrentNewest;
		public bool isForce;
		public string versionStr;
		public uint needDownloadSize;
		public string userDefineStr;
	}

	public interface DolphinCallBackInterface
	{
		void OnNoticeNewVersionInfo(NewVersionInfo info);
		void OnUpdateProgressInfo(string msg, uint nowSize, uint totalSize, bool isDownloading);
		void OnUpdateMessageBoxInfo(string msg, MessageBoxType msgBoxType, bool isError, uint errorCode);
		void OnNoticeInstallApk(string apkPath);
		void OnNoticeUpdateSuccess();
		void OnNoticeChangeSourceVersion(string newVersionStr);
	}

	public interface DolphinDateInterface
	{
		string GetUpdateTempPath();
		string GetUpdateSourceSavePath();
		string GetCurrentSourceVersion();
		string GetCurrentProgramVersion();
	}

	public class DolphinFactory
	{
		public DolphinMgrInterface CreateDolphinMgr(DolphinCallBackInterface callBack, DolphinDateInterface data)
		{
			return new DolphinMgrInterface(callBack, data);
		}
	}

	public class DolphinMgrInterface
	{
		private enum Step
		{
			Idle,
			Checking,
			CheckFailed,
			Found,
			Downloading,
			DownloadFailed,
			Done,
		}

		private static readonly HttpClient s_http = new HttpClient();

		private readonly DolphinCallBackInterface m_callBack;
		private readonly DolphinDateInterface m_data;
		private readonly ConcurrentQueue<Action> m_queCallbacks = new ConcurrentQueue<Action>();
		private UpdateInitInfo m_info;
		private UpdateType m_updateType;
		private Step m_step = Step.Idle;
		private CancellationTokenSource m_cancel;
		private NewVersionInfo m_found;
		private string m_strPackageUrl;

		internal DolphinMgrInterface(DolphinCallBackInterface callBack, DolphinDateInterface data)
		{
			m_callBack = callBack;
			m_data = data;
		}

		/// <summary>
		/// stringType is never read, so every progress and message-box text is a fixed English
		/// string built in this stub, apart from exception messages. In the SDK this argument
		/// chooses the language of its built-in texts.
		/// </summary>
		public void InitUpdateMgr(UpdateInitInfo info, bool firstExtract, StringInitType stringType)
		{
			m_info = info;
			m_updateType = info.updateInitType == UpdateInitType.UpdateInitType_OnlySource
				? UpdateType.UpdateType_Source : UpdateType.UpdateType_Program;
			m_step = Step.Idle;
		}

		public void StartUpdateService()
		{
			if (m_info == null || m_step != Step.Idle)
			{
				return;
			}
			m_cancel = new CancellationTokenSource();
			StartCheck();
		}

		public void DriveUpdateService()
		{
			Action callback;
			while (m_queCallbacks.TryDequeue(out callback))
			{
				callback();
			}
		}

		public void Continue()
		{
			if (m_cancel == null)
			{
				return;
			}
			if (m_step == Step.CheckFailed)
			{
				StartCheck();
			}
			else if (m_step == Step.Found || m_step == Step.DownloadFailed)
			{
				StartDownload();
			}
		}

		public void StopUpdateService()
		{
			if (m_cancel != null)
			{
				m_cancel.Cancel();
				m_cancel = null;
			}
		}

		public void UninitUpdateMgr()
		{
			StopUpdateService();
			Action ignored;
			while (m_queCallbacks.TryDequeue(out ignored))
			{
			}
			m_info = null;
			m_step = Step.Idle;
		}

		private void Post(CancellationToken token, Action callback)
		{
			m_queCallbacks.Enqueue(delegate()
			{
				if (!token.IsCancellationRequested)
				{
					callback();
				}
			});
		}

		private static Uri MakeUri(string address)
		{
			if (string.IsNullOrEmpty(address))
			{
				return null;
			}
			if (!address.Contains("://"))
			{
				address = "http://" + address;
			}
			Uri uri;
			return Uri.TryCreate(address, UriKind.Absolute, out uri) ? uri : null;
		}

		private static bool IsLoopback(Uri uri)
		{
			if (uri == null)
			{
				return false;
			}
			if (uri.IsLoopback)
			{
				return true;
			}
			IPAddress address;
			return IPAddress.TryParse(uri.Host, out address) && IPAddress.IsLoopback(address);
		}

		private string CurrentVersion()
		{
			return m_updateType == UpdateType.UpdateType_Source ? m_data.GetCurrentSourceVersion() : m_data.GetCurrentProgramVersion();
		}

		private void StartCheck()
		{
			m_step = Step.Checking;
			CancellationToken token = m_cancel.Token;
			string strKind = m_updateType == UpdateType.UpdateType_Source ? "source" : "program";
			string strCurrent = CurrentVersion();
			Uri baseUri = MakeUri(m_info.gameUpdateUrl);
			if (!IsLoopback(baseUri))
			{
				Post(token, delegate()
				{
					m_step = Step.Done;
					m_callBack.OnUpdateProgressInfo("Update server " + m_info.gameUpdateUrl + " is not a local address and was not contacted; no update", 0, 1, false);
					m_callBack.OnNoticeNewVersionInfo(new NewVersionInfo
					{
						updateType = m_updateType,
						isCurrentNewest = true,
						versionStr = strCurrent,
						userDefineStr = string.Empty,
					});
				});
				return;
			}
			m_callBack.OnUpdateProgressInfo("Checking " + strKind + " version", 0, 1, false);
			string strUrl = baseUri.GetLeftPart(UriPartial.Path).TrimEnd('/') + "/dolphin/check"
				+ "?kind=" + strKind
				+ "&version=" + Uri.EscapeDataString(strCurrent ?? string.Empty)
				+ "&channel=" + m_info.updateChannelId
				+ "&user=" + Uri.EscapeDataString(m_info.userId ?? string.Empty)
				+ "&world=" + Uri.EscapeDataString(m_info.worldId ?? string.Empty)
				+ "&gray=" + (m_info.grayUpdate ? "1" : "0");
			UpdateType updateType = m_updateType;
			Task.Run(async delegate()
			{
				NewVersionInfo info;
				string strPackageUrl;
				try
				{
					using (HttpResponseMessage response = await s_http.GetAsync(strUrl, token))
					{
						if (!response.IsSuccessStatusCode)
						{
							Post(token, delegate() { Fail(Step.CheckFailed, "Version check failed: HTTP " + (int)response.StatusCode, (uint)response.StatusCode); });
							return;
						}
						string strBody = await response.Content.ReadAsStringAsync(token);
						info = ParseCheck(strBody, updateType, strCurrent, out strPackageUrl);
					}
				}
				catch (OperationCanceledException) when (token.IsCancellationRequested)
				{
					return;
				}
				catch (Exception e)
				{
					Post(token, delegate() { Fail(Step.CheckFailed, "Version check failed: " + e.Message, 0); });
					return;
				}
				Post(token, delegate()
				{
					m_found = info;
					m_strPackageUrl = strPackageUrl;
					m_step = info.isCurrentNewest ? Step.Done : Step.Found;
					m_callBack.OnUpdateProgressInfo("Version checked", 1, 1, false);
					m_callBack.OnNoticeNewVersionInfo(info);
				});
			});
		}

		private static NewVersionInfo ParseCheck(string strBody, UpdateType updateType, string strCurrent, out string strPackageUrl)
		{
			using (JsonDocument doc = JsonDocument.Parse(strBody))
			{
				JsonElement root = doc.RootElement;
				JsonElement value;
				NewVersionInfo info = new NewVersionInfo();
				info.updateType = updateType;
				info.isCurrentNewest = root.GetProperty("newest").GetBoolean();
				info.versionStr = root.TryGetProperty("version", out value) ? value.GetString() : strCurrent;
				info.isForce = root.TryGetProperty("force", out value) && value.GetBoolean();
				info.needDownloadSize = root.TryGetProperty("size", out value) ? value.GetUInt32() : 0;
				info.userDefineStr = root.TryGetProperty("userDefine", out value) ? value.GetString() : string.Empty;
				strPackageUrl = root.TryGetProperty("url", out value) ? value.GetString() : null;
				return info;
			}
		}

		private void Fail(Step step, string msg, uint errorCode)
		{
			m_step = step;
			m_callBack.OnUpdateMessageBoxInfo(msg, MessageBoxType.MessageBoxType_Retry, false, errorCode);
		}

		private void StartDownload()
		{
			CancellationToken token = m_cancel.Token;
			Uri packageUri = MakeUri(m_strPackageUrl);
			if (!IsLoopback(packageUri))
			{
				Fail(Step.DownloadFailed, "Update package address is missing or not local: " + m_strPackageUrl, 0);
				return;
			}
			m_step = Step.Downloading;
			NewVersionInfo found = m_found;
			string strTempPath = Path.Combine(m_data.GetUpdateTempPath(), Path.GetFileName(packageUri.LocalPath));
			string strSavePath = found.updateType == UpdateType.UpdateType_Source ? m_data.GetUpdateSourceSavePath() : null;
			Task.Run(async delegate()
			{
				try
				{
					using (HttpResponseMessage response = await s_http.GetAsync(packageUri, HttpCompletionOption.ResponseHeadersRead, token))
					{
						if (!response.IsSuccessStatusCode)
						{
							Post(token, delegate() { Fail(Step.DownloadFailed, "Download failed: HTTP " + (int)response.StatusCode, (uint)response.StatusCode); });
							return;
						}
						uint nTotal = (uint)(response.Content.Headers.ContentLength ?? found.needDownloadSize);
						using (Stream input = await response.Content.ReadAsStreamAsync(token))
						using (FileStream output = File.Create(strTempPath))
						{
							byte[] buffer = new byte[81920];
							uint nNow = 0;
							int nRead;
							while ((nRead = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
							{
								output.Write(buffer, 0, nRead);
								nNow += (uint)nRead;
								uint nReport = nNow;
								Post(token, delegate() { m_callBack.OnUpdateProgressInfo("Downloading", nReport, Math.Max(nTotal, nReport), true); });
							}
						}
					}
					if (strSavePath != null)
					{
						ZipFile.ExtractToDirectory(strTempPath, strSavePath, true);
						File.Delete(strTempPath);
					}
				}
				catch (OperationCanceledException) when (token.IsCancellationRequested)
				{
					return;
				}
				catch (Exception e)
				{
					Post(token, delegate() { Fail(Step.DownloadFailed, "Download failed: " + e.Message, 0); });
					return;
				}
				Post(token, delegate()
				{
					m_step = Step.Done;
					if (strSavePath == null)
					{
						m_callBack.OnNoticeInstallApk(strTempPath);
					}
					else
					{
						m_callBack.OnNoticeChangeSourceVersion(found.versionStr);
						m_callBack.OnNoticeUpdateSuccess();
					}
				});
			});
		}
	}
}
