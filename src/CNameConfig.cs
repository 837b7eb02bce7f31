/*
 * Builds random two-part names from a CSV whose rows are sorted into three pools by type:
 * surnames, male second parts and female second parts. LoaderSuccess must fill the pools before
 * names can be produced. Until then, or after a load with no surname rows, GetRandomName returns
 * an empty string. Each name is one random surname entry followed by one random entry from the
 * pool for the chosen gender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 

public class CNameConfig : SingletonConfig<CNameConfig>, IConfigLoaderInTime
{
    public const int TYPE_SUR_NAME = 1;//姓(第一个字)
    public const int TYPE_MALE_NAME = 2;//male(下一个字)
    public const int TYPE_FEMALE_NAME = 3;//女(下一个字)

    public string strFileName = "name.csv";
    
    private List<CNameUnitConfig> surList = new List<CNameUnitConfig>();
    private List<CNameUnitConfig> maleList = new List<CNameUnitConfig>();
    private List<CNameUnitConfig> femaleList = new List<CNameUnitConfig>();

    /// <summary>
    /// Gender 0 selects the male pool and every other value, including negatives, selects the
    /// female pool. The empty check only covers surnames, so an empty given-name pool still yields
    /// a surname on its own.
    /// </summary>
    public string GetRandomName(int gender)
    {
        if (surList.Count <= 0)
            return string.Empty;
        if (gender == 0)
            return GetNewMaleName();
        else
            return GetNewFemaleName();
    }

    /// <summary>
    /// 新建一个英雄姓名
    /// </summary>
    /// <returns>构建的英雄名称</returns>
    public string GetNewMaleName()
    {
        string name = string.Empty;
        int length = 0;
        // Unity's integer Random.Range excludes its upper bound, so with 5 surnames it returns 0
        // to 4. With an empty list, Range(0, 0) returns 0, and the bounds check below then skips
        // the append.
        length = UnityEngine.Random.Range(0, surList.Count);
        if ((length >= 0) && (length < surList.Count))
        {
                name += surList[length].strWord;
        }

        length = UnityEngine.Random.Range(0, maleList.Count);
        if ((length >= 0) && (length < maleList.Count))
        {
            name += maleList[length].strWord;
        }
        return name;
    }

    /// <summary>
    /// 新建一个英雄姓名
    /// </summary>
    /// <returns>构建的英雄名称</returns>
    public string GetNewFemaleName()
    {
        string name = string.Empty;
        int length = 0;
        length = UnityEngine.Random.Range(0, surList.Count);
        if ((length >= 0) && (length < surList.Count))
        {
            name += surList[length].strWord;
        }

        // Works like the male path, but the second part comes from the female pool.
        length = UnityEngine.Random.Range(0, femaleList.Count);
        if ((length >= 0) && (length < femaleList.Count))
        {
            name += femaleList[length].strWord;
        }
        return name;
    }

    public bool IsNeedConvertEncoding()
    {
        return true;
    }

    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        CSVFileHelper fileHelper = new CSVFileHelper();
        // A failed parse returns before the pools are cleared, so the previously loaded names stay
        // in use.
        bool flag = fileHelper.open(buf);
        if (!flag)
            return;

        surList.Clear();
        maleList.Clear();
        femaleList.Clear();
        foreach (KeyValuePair<int, CSVFileHelper.stTrunkData> item in fileHelper.mapData)
        {
            CNameUnitConfig data = new CNameUnitConfig();
            data.Init(item.Value);
            // Rows whose type is not 1, 2 or 3 are dropped without notice.
            if (data.nType == TYPE_SUR_NAME)
            { 
                surList.Add(data); //加入姓(第一个字)
            }
            else if (data.nType == TYPE_MALE_NAME)
            {
                maleList.Add(data); //加入男(第二个字)
            }
            else if (data.nType == TYPE_FEMALE_NAME)
            {
                femaleList.Add(data);  //加入女(第二个字)
            }
        }
    }
}
