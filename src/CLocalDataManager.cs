/*
 * Keeps device-local settings in a comma-separated text file under the persistent data path. The
 * file holds the auto-login account, device code, last server, login event, quality flag, the set
 * of servers used before, and per-account sound, effect, definition and language preferences.
 * LoadSetting parses the file into fields and two dictionaries, and creates the file when it is
 * absent. Setters change a value only when it differs and then raise a dirty flag. Nothing reaches
 * disk until SaveSetting runs, directly or through SaveSettingRightNow or OnCheckWriteToDisk; it
 * first pulls live sound and effect state into the current user's record, then rewrites the whole
 * file.
 */
using UnityEngine;
using System.Collections.Generic;

public class CLocalDataManager : Singleton<CLocalDataManager> {
    /// <summary>
    /// Period in seconds for OnCheckWriteToDisk, which saves only when the whole seconds of
    /// Time.time are an exact multiple of this value.
    /// </summary>
    private const int DEFAULT_SYNC_TIME_INTERVAL = 120;
    private const string STR_SETTING_FILE = "Setting.ltr";
    private const string STR_SETTING_PRE_ROOT = "Root";
    private const string STR_SETTING_PRE_SETTING = "Setting";
    private const string STR_SETTING_PRE_DEVICECODE = "DeviceCode";
    private const string STR_SETTING_PRE_AUTOUSER = "AutoUser";
    private const string STR_SETTING_PRE_AUTOUSER_ID = "AutoUserID";
    private const string STR_SETTING_PRE_LOGINEVENT = "LoginEvent";
    private const string STR_SETTING_PRE_QUALITYSYSTEM = "QualitySystem";
    private const string STR_SETTING_PRE_SERVERID = "ServerID";
    /// <summary>
    /// Key of the line holding every per-account record. Records are joined by '&amp;', and each
    /// record is a run of Name:value; pairs using the keys below.
    /// </summary>
    private const string STR_SETTING_PRE_USERS = "Users";
    private const string STR_SETTING_PRE_USER = "User";
    private const string STR_SETTING_PRE_ID = "ID";
    /// <summary>
    /// Key of the line holding the server list, written as ServerID:n; entries each followed by
    /// '&amp;'.
    /// </summary>
    private const string STR_SETTING_PRE_LOGIN_SERVER_LIST = "MyServerList";
    private const string STR_SETTING_PRE_DEFINITION = "Definition";
    private const string STR_SETTING_PRE_MUSICVOLUME = "musicVolume";
    private const string STR_SETTING_PRE_SOUNDCVOLUME = "soundVolume";
    private const string STR_SETTING_PRE_PLAYEFFECTS = "playEffects";
    private const string STR_SETTING_PRE_LANGUAGETYPE = "languageType";
    private string strLocalDataDir = string.Empty;
    private string strAutoLoginUser = string.Empty;
    private string strDeviceCode = string.Empty;
    /// <summary>
    /// Zero means no auto-login account, and LoadSetting then skips applying stored volumes.
    /// </summary>
    private long nAutoLoginUserID = 0;
    private int nLoginEvent = 0;
    private bool bInitQualitySystem = false;
    private int nServerID = 0;
    /// <summary>
    /// Per-account preferences keyed by account ID; CreateSetting never writes entries stored under
    /// ID 0.
    /// </summary>
    private Dictionary<long, CLocalData> dictLocalData = new Dictionary<long, CLocalData>();
    /// <summary>
    /// Used as a set of server IDs; every value stored is true.
    /// </summary>
    private Dictionary<int, bool> dicLoginServers = new Dictionary<int, bool>();
    /// <summary>
    /// Set by every setter that changes a value and cleared by SaveSetting; both save triggers
    /// check it.
    /// </summary>
    private bool bChange = false;
    public CLocalDataManager() {
        strLocalDataDir = Application.persistentDataPath;
    }
    /// <summary>
    /// Each line is split at commas and only the first two parts are used, so any text after a
    /// second comma is dropped and unknown keys are ignored. An exception, such as Convert
    /// rejecting non-numeric text, lands in the catch and stops parsing, and values read up to then
    /// are kept.
    /// </summary>
    public void LoadSetting() {
        try {
            string strSettingPath = strLocalDataDir + "//" + STR_SETTING_FILE;
            // On first run there is no file, so CreateSetting writes the current default values
            // and the volume and device-code steps below are skipped.
            if(!System.IO.File.Exists(strSettingPath)) {
                CreateSetting();
                return;
            }
            string strData = System.IO.File.ReadAllText(strSettingPath);
            // Removing carriage returns makes files with CRLF line ends split into the same keys
            // and values.
            strData = strData.Replace("\r", string.Empty);
            string[] lines = strData.Split('\n');
            for(int i = 0; i < lines.Length; ++i) {
                string[] other = lines[i].Split(',');
                if(other.Length < 2) {
                    continue;
                }
                string strKey = other[0];
                string strValue = other[1];
                if(strKey.Equals(STR_SETTING_PRE_USERS)) {
                    // Each written record ends in '&', so the last element is empty. That element
                    // still reaches AddLocalData with account ID 0 and the defaults below, and the
                    // key-0 skip in CreateSetting keeps it out of the file.
                    string[] playerLocals = strValue.Split('&');
                    for(int j = 0; j < playerLocals.Length; ++j) {
                        // Defaults for any pair a record lacks: a record of only "ID:7;" gets both
                        // volumes 1, effects on, and language and definition 0.
                        long accountID = 0;
                        int definition = 0;
                        float musicVolume = 1;
                        float soundVolume = 1;
                        bool bPlayEffects = true;
                        int nLanguage = 0;
                        string playerLocal = playerLocals[j];
                        string[] keyPair = playerLocal.Split(';');
                        foreach(string str in keyPair) {
                            string[] pair = str.Split(':');
                            if(pair.Length < 2) {
                                continue;
                            }
                            string strP_Key = pair[0];
                            string strP_Value = pair[1];
                            if(strP_Key.Equals(STR_SETTING_PRE_ID)) {
                                accountID = System.Convert.ToInt64(strP_Value);
                            }
                            else if(strP_Key.Equals(STR_SETTING_PRE_DEFINITION)) {
                                definition = System.Convert.ToInt32(strP_Value);
                            }
                            else if(strP_Key.Equals(STR_SETTING_PRE_MUSICVOLUME)) {
                                // The value is parsed with the invariant culture, the same way it
                                // was formatted when written.
                                musicVolume = (float)System.Convert.ToDouble(strP_Value, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if(strP_Key.Equals(STR_SETTING_PRE_SOUNDCVOLUME)) {
                                soundVolume = (float)System.Convert.ToDouble(strP_Value, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if(strP_Key.Equals(STR_SETTING_PRE_PLAYEFFECTS)) {
                                // Any nonzero number turns effects on; CreateSetting writes 1 or
                                // 0.
                                int effect = System.Convert.ToInt32(strP_Value);
                                if(effect == 0)
                                    bPlayEffects = false;
                                else
                                    bPlayEffects = true;
                            }
                            else if(strP_Key.Equals(STR_SETTING_PRE_LANGUAGETYPE)) {
                                nLanguage = System.Convert.ToInt32(strP_Value);
                            }
                        }
                        // AddLocalData ignores IDs already present, so the first record for an
                        // account wins.
                        AddLocalData(accountID, definition, musicVolume, soundVolume, bPlayEffects, nLanguage);
                    }
                }
                else if(strKey.Equals(STR_SETTING_PRE_LOGIN_SERVER_LIST)) {
                    // The stored list replaces the current set instead of merging with it.
                    dicLoginServers.Clear();
                    string[] loginSerVerLists = strValue.Split('&');
                    for(int j = 0; j < loginSerVerLists.Length; ++j) {
                        // This local hides the field and holds only the current entry's ID. The
                        // empty element after the final '&' leaves it at 0, so ID 0 is added to
                        // the set.
                        int nServerID = 0;
                        string serverInfo = loginSerVerLists[j];
                        string[] keyPair = serverInfo.Split(';');
                        foreach(string str in keyPair) {
                            string[] pair = str.Split(':');
                            if(pair.Length < 2) {
                                continue;
                            }
                            string strP_Key = pair[0];
                            string strP_Value = pair[1];
                            if(strP_Key.Equals(STR_SETTING_PRE_SERVERID)) {
                                nServerID = System.Convert.ToInt32(strP_Value);
                            }
                        }
                        // Repeated server IDs are kept once.
                        if(!dicLoginServers.ContainsKey(nServerID)) {
                            dicLoginServers.Add(nServerID, true);
                        }
                    }
                }
                else if(strKey.Equals(STR_SETTING_PRE_AUTOUSER)) {
                    strAutoLoginUser = strValue;
                }
                else if(strKey.Equals(STR_SETTING_PRE_DEVICECODE)) {
                    strDeviceCode = strValue;
                }
                else if(strKey.Equals(STR_SETTING_PRE_AUTOUSER_ID)) {
                    nAutoLoginUserID = System.Convert.ToInt64(strValue);
                }
                else if(strKey.Equals(STR_SETTING_PRE_SERVERID)) {
                    nServerID = System.Convert.ToInt32(strValue);
                }
                else if(strKey.Equals(STR_SETTING_PRE_LOGINEVENT)) {
                    nLoginEvent = System.Convert.ToInt32(strValue);
                }
                else if(strKey.Equals(STR_SETTING_PRE_QUALITYSYSTEM)) {
                    // Written as "1" or as an empty string, so any non-empty value reads as true.
                    bInitQualitySystem = !string.IsNullOrEmpty(strValue);
                }
            }
            // Applies the auto-login account's stored volumes to the sound manager. The lookup
            // creates an empty record if the account has none.
            if(nAutoLoginUserID != 0) {
                CLocalData localData = GetLocalDataByID(nAutoLoginUserID);
                if(localData != null) {
                    CSoundManager.singleton.musicVolume = localData.nMusicVolume;
                    CSoundManager.singleton.soundVolume = localData.nSoundVolume;
                }
            }
            // Newline characters are stripped so the device code stays on a single line of the
            // file.
            strDeviceCode = strDeviceCode.Replace("\r", string.Empty);
            strDeviceCode = strDeviceCode.Replace("\n", string.Empty);
            // A missing code is fetched from the SDK and marks the settings dirty; it reaches disk
            // on the next save.
            if(string.IsNullOrEmpty(strDeviceCode)) {
                SaveAutoLoginDeviceCodeChange(CSDKInterface.singleton.GetDeviceCode());
            }
        }
        catch(System.Exception) {
        }
    }
    /// <summary>
    /// The first six calls pass each field's own value, so they return without a change. The next
    /// three copy live music volume, sound volume and effect state into the current user's record.
    /// CreateSetting then writes everything.
    /// </summary>
    public void SaveSetting() {
        SaveServerIDChange(nServerID);
        SaveAutoLoginUserChange(strAutoLoginUser);
        SaveAutoLoginDeviceCodeChange(strDeviceCode);
        SaveAutoLoginUserIDChange(nAutoLoginUserID);
        SaveLoginEventChange(nLoginEvent);
        SaveInitQualitySystem(bInitQualitySystem);
        SaveSoundChange();
        SaveSoundEffectChange();
        SaveGameEffectChange();
        CreateSetting();
        // Cleared even when the write failed, because CreateSetting swallows its exceptions.
        bChange = false;
    }
    /// <summary>
    /// Builds the whole file in memory, then replaces any existing file with it.
    /// </summary>
    private void CreateSetting() {
        try {
            // Same fallback as LoadSetting, so a written file always carries some device code.
            if(string.IsNullOrEmpty(strDeviceCode)) {
                strDeviceCode = CSDKInterface.singleton.GetDeviceCode();
            }
            string strData = string.Empty;
            strData += string.Format("{0},{1}\n",STR_SETTING_PRE_AUTOUSER, strAutoLoginUser);
            strData += string.Format("{0},{1}\n",STR_SETTING_PRE_DEVICECODE, strDeviceCode);
            strData += string.Format("{0},{1}\n",STR_SETTING_PRE_AUTOUSER_ID, nAutoLoginUserID.ToString());
            strData += string.Format("{0},{1}\n",STR_SETTING_PRE_LOGINEVENT, nLoginEvent.ToString());
            strData += string.Format("{0},{1}\n",STR_SETTING_PRE_QUALITYSYSTEM, bInitQualitySystem ? "1" : string.Empty);

            strData += string.Format("{0},{1}\n",STR_SETTING_PRE_SERVERID, nServerID.ToString());
            //Pack the loginServerIDList
            string strServerIDList = string.Empty;
            foreach(KeyValuePair<int, bool> pair in dicLoginServers) {
                string strPair = string.Empty;
                // Servers 3 and 5 give the line "MyServerList,ServerID:3;&ServerID:5;&".
                strPair += string.Format("{0}:{1};", STR_SETTING_PRE_SERVERID, pair.Key.ToString());
                strServerIDList += string.Format("{0}&", strPair);
            }
            strData += string.Format("{0},{1}\n",STR_SETTING_PRE_LOGIN_SERVER_LIST, strServerIDList);

            string strSubXml = string.Empty;
            foreach(KeyValuePair<long, CLocalData> pair in dictLocalData) {
                if(pair.Value == null) {
                    continue;
                }
                // Skips the empty record that LoadSetting creates under ID 0.
                if(pair.Key == 0) {
                    continue;
                }
                string strTemp = string.Empty;
                strTemp += string.Format("{0}:{1};", STR_SETTING_PRE_ID, pair.Key.ToString());
                strTemp += string.Format("{0}:{1};", STR_SETTING_PRE_DEFINITION, pair.Value.nDefinition.ToString());
                // Invariant culture keeps '.' as the decimal mark; a comma here would be cut off
                // by the comma split in LoadSetting.
                strTemp += string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1};", STR_SETTING_PRE_MUSICVOLUME, pair.Value.nMusicVolume);
                strTemp += string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1};", STR_SETTING_PRE_SOUNDCVOLUME, pair.Value.nSoundVolume);
                strTemp += string.Format("{0}:{1};", STR_SETTING_PRE_PLAYEFFECTS, pair.Value.bPlayEffects? "1" : "0");
                strTemp += string.Format("{0}:{1};", STR_SETTING_PRE_LANGUAGETYPE, pair.Value.nLanguageType);
                strSubXml += string.Format("{0}&", strTemp);
            }
            strData += string.Format("{0},{1}\n",STR_SETTING_PRE_USERS, strSubXml);
            string strSettingPath = strLocalDataDir + "//" + STR_SETTING_FILE;
            // Deleted first, then written fresh with the full contents.
            if(System.IO.File.Exists(strSettingPath)) {
                System.IO.File.Delete(strSettingPath);
            }
            System.IO.File.WriteAllText(strSettingPath, strData);
        }
        catch(System.Exception) {
        }
    }
    /// <summary>
    /// strName is appended straight onto the directory string with no separator added. The file is
    /// created when missing; otherwise bOverwrite picks truncate or append. One line is then
    /// written.
    /// </summary>
    private void WriteFile(string strName, string strInfo, bool bOverwrite) {
        System.IO.StreamWriter file = null;
        System.IO.FileInfo t = new System.IO.FileInfo(strLocalDataDir + "" + strName);
        if(!t.Exists) {
            //if file don't exist,create one
            file = t.CreateText();
        }
        else {
            if(bOverwrite == true)
                file = t.CreateText();
            else
                file = t.AppendText();
        }
        //write custom string
        file.WriteLine(strInfo);
        file.Close();
        file.Dispose();
    }
    /// <summary>
    /// Returns the file's whole text, or an empty string when opening or reading throws.
    /// </summary>
    private string ReadFile(string strName) {
        System.IO.StreamReader objReader;
        try {
            objReader = System.IO.File.OpenText(strLocalDataDir + "" + strName);
            string sLine = objReader.ReadToEnd();
            objReader.Close();
            objReader.Dispose();
            return sLine;
        }
        catch(System.Exception) {
        }
        return string.Empty;
    }
    /// <summary>
    /// Keeps the first record stored for an ID; later calls with the same ID change nothing.
    /// </summary>
    private void AddLocalData(long nAccountID, int nDefinition, float nMusicVolume, float nSoundVolume, bool bPlayEffects, int nLanguage) {
        if(dictLocalData.ContainsKey(nAccountID)) {
            return;
        }
        CLocalData data = new CLocalData();
        data.nMusicVolume = nMusicVolume;
        data.nSoundVolume = nSoundVolume;
        data.bPlayEffects = bPlayEffects;
        data.nLanguageType = nLanguage;
        data.nDefinition = nDefinition;
        dictLocalData[nAccountID] = data;
    }
    /// <summary>
    /// Never returns null. A missing ID gets a new default record stored without setting bChange,
    /// and that record is written on the next save.
    /// </summary>
    private CLocalData GetLocalDataByID(long nAccountID) {
        if(!dictLocalData.ContainsKey(nAccountID)) {
            CLocalData data = new CLocalData();
            dictLocalData[nAccountID] = data;
        }
        return dictLocalData[nAccountID];
    }
    public void SaveSettingRightNow() {
        if(bChange == true) {
            SaveSetting();
        }
    }
    public void OnCheckWriteToDisk() {
        // Time.time 240.7 truncates to 240, and 240 % 120 is 0, so a pending change is saved.
        // Because SaveSetting clears bChange, calls later in the same second do not save again
        // unless something changed in between.
        if((int)(Time.time) % DEFAULT_SYNC_TIME_INTERVAL == 0 && bChange == true) {
            SaveSetting();
        }
    }
    //AccountName
    public string GetAutoLoginUser() { return strAutoLoginUser; }
    /// <summary>
    /// Like every setter below, this returns early when nothing changes, so bChange is raised only
    /// by real edits.
    /// </summary>
    public void SaveAutoLoginUserChange(string strValue) {
        if(strAutoLoginUser.Equals(strValue)) {
            return;
        }
        strAutoLoginUser = strValue;
        bChange = true;
    }
    public string GetDeviceCode() { return strDeviceCode; }
    public void SaveAutoLoginDeviceCodeChange(string strValue) {
        if(strDeviceCode.Equals(strValue)) {
            return;
        }
        strDeviceCode = strValue;
        bChange = true;
    }
    public void SaveAutoLoginUserIDChange(long nValue) {
        if(nAutoLoginUserID == nValue) {
            return;
        }
        nAutoLoginUserID = nValue;
        bChange = true;
    }
    public int GetLoginEvent() { return nLoginEvent; }
    public void SaveLoginEventChange(int nValue) {
        if(nLoginEvent == nValue) {
            return;
        }
        nLoginEvent = nValue;
        bChange = true;
    }
    public bool IsInitQualitySystem() {
        return bInitQualitySystem;
    }
    public void SaveInitQualitySystem(bool bInit) {
        if(bInitQualitySystem == bInit) {
            return;
        }
        bInitQualitySystem = bInit;
        bChange = true;
    }
    public int GetServerID() { return nServerID; }
    public void SaveServerIDChange(int nValue) {
        if(nServerID == nValue)
        { return; }
        nServerID = nValue;
        bChange = true;
    }
    /// <summary>
    /// Adds a server to the set and marks the settings dirty only the first time that ID is seen.
    /// </summary>
    public void ChangeLoginServerID(int nValue) {
        if(!dicLoginServers.ContainsKey(nValue)) {
            dicLoginServers.Add(nValue, true);
            bChange = true;
        }
    }
    /// <summary>
    /// Returns a new list, so callers can change it without touching the stored set; order follows
    /// dictionary enumeration.
    /// </summary>
    public List<int> GetLoginServerIDList() {
        List<int> serverIDList = new List<int>();
        foreach(KeyValuePair<int, bool> pair in dicLoginServers) {
            serverIDList.Add(pair.Key);
        }
        return serverIDList;
    }
    public void SaveSoundChange() {
        // Works on the record of the current player ID from CData.playerInfo, creating that record
        // if needed.
        CLocalData data = GetLocalDataByID(CData.playerInfo.GetUserID());
        if(data == null)
            return;
        // Exact float comparison: any difference from the sound manager's value counts as a
        // change.
        if(data.nMusicVolume.Equals(CSoundManager.singleton.musicVolume))
        { return; }
        data.nMusicVolume = CSoundManager.singleton.musicVolume;
        bChange = true;
    }
    public void SaveSoundEffectChange() {
        CLocalData data = GetLocalDataByID(CData.playerInfo.GetUserID());
        if(data == null)
            return;
        if(data.nSoundVolume.Equals(CSoundManager.singleton.soundVolume))
        { return; }
        data.nSoundVolume = CSoundManager.singleton.soundVolume;
        bChange = true;
    }
    public void SaveDefinitionChange(CommonDefine.DEFINITION_TYPE nDefinition) {
        CLocalData data = GetLocalDataByID(CData.playerInfo.GetUserID());
        if(data == null)
            return;
        if(data.nDefinition == (int)nDefinition)
        { return; }
        data.nDefinition = (int)nDefinition;
        bChange = true;
    }
    public void SaveGameEffectChange() {
        CLocalData data = GetLocalDataByID(CData.playerInfo.GetUserID());
        if(data == null)
            return;
        // Syncs the record with the fight module's current game-effect state.
        if(data.bPlayEffects.Equals(CData.fight.IsOnGameEffect()))
        { return; }
        data.bPlayEffects = CData.fight.IsOnGameEffect();
        bChange = true;
    }
    public void SaveLanguage(int languageType) {
        CLocalData data = GetLocalDataByID(CData.playerInfo.GetUserID());
        if(data == null)
            return;
        if(data.nLanguageType == languageType)
        { return; }
        data.nLanguageType = languageType;
        bChange = true;
    }
    /// <summary>
    /// Returns the current player's stored language, which is 0 for records read without a
    /// languageType pair.
    /// </summary>
    public int GetGameLanguageType() {
        CLocalData data = GetLocalDataByID(CData.playerInfo.GetUserID());
        if(data == null)
            return 0;
        return data.nLanguageType;
    }
    /// <summary>
    /// Casts the stored integer back to the enum; a record read without a Definition pair yields
    /// the member with value 0.
    /// </summary>
    public CommonDefine.DEFINITION_TYPE GetDefiniton() {
        CLocalData data = GetLocalDataByID(CData.playerInfo.GetUserID());
        if(data == null)
            return CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_HIGH;
        return (CommonDefine.DEFINITION_TYPE)data.nDefinition;
    }
    /// <summary>
    /// Run once the player ID is known. It records that player as the auto-login account, then
    /// pushes the player's stored volumes and effect setting to the sound manager and the fight
    /// module.
    /// </summary>
    public void ExtractLocalData() {
        SaveAutoLoginUserIDChange(CData.playerInfo.GetUserID());
        CLocalData data = GetLocalDataByID(CData.playerInfo.GetUserID());
        if(data == null)
            return;
        CSoundManager.singleton.musicVolume = data.nMusicVolume;
        CSoundManager.singleton.soundVolume = data.nSoundVolume;
        CData.fight.SetGameEffect(data.bPlayEffects);
    }
}
