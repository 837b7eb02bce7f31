//----------------------------------------------
using System;
using System.IO;
using UnityEngine;
using Network;

/// <summary>
/// Singleton class with new behaviour: no lock is made after singleton is instantiated. This allows you derive new singleton
/// from an old one.
/// </summary>
public class SingletonConfig<T> where T : IConfigLoaderInTime, new()
{
	//---------------------------------------------------------------------------
	// A static instance variable to keep the unique instance
	private static T this_obj;

	//---------------------------------------------------------------------------
	// global init, global release
	private static bool IsCreate = false;
	private static bool IsLoad = false;

	//---------------------------------------------------------------------------
	public SingletonConfig()
	{
	}
	
	static SingletonConfig()
	{
	}
	
	/// <summary>
	/// Unique instance, loading its config on first access once the app environment is ready
	/// </summary>
	public static T singleton
	{
		get
		{
			// Until CGameApp reports its environment ready, this returns an unloaded instance and
			// retries on the next access.
			if (false == IsCreate)
			{
				CreateInstance();
			}
			
			if (false == IsLoad && null != this_obj)
			{
				if (CGameApp.singleton != null && CGameApp.singleton.IsInitEnv ())
				{
					try
					{
						this_obj.LoaderConfig ();

						// Stays false if LoaderConfig throws, so every later access tries again.
						IsLoad = true;
					}
					catch (Exception)
					{
					}
				}
			}
			
			return this_obj;
		}
	}

	//---------------------------------------------------------------------------
	/// <summary>
	/// 创建实例
	/// </summary>
	public static void CreateInstance()
	{
		if (IsCreate)
		{
			return;
		}
		
		IsCreate = true;
		IsLoad = false;

		// For class types default(T) is null, so a new instance is created.
		this_obj = (default(T) != null) ? (default(T)) : (Activator.CreateInstance<T>());
	}

	/// <summary>
	/// 释放单例
	/// </summary>
	public static void ReleaseInstance()
	{		
		// The next access to singleton builds a fresh instance and loads it again.
		this_obj = default(T);
		IsCreate = false;
		IsLoad = false;
	}

	//---------------------------------------------------------------------------
	/// <summary>
	/// 清空数据并重载
	/// </summary>
	public static void ReLoadConfigData()
	{
		// Only clears the flag; the next access to singleton calls LoaderConfig again on the same
		// instance.
		IsLoad = false;
	}
	
	/// <summary>
	/// 判断配置是否已加载
	/// </summary>
	/// <returns></returns>
	public static bool IsLoadConfig()
	{
		return IsLoad;
	}
	
	//---------------------------------------------------------------------------
	/// <summary>
	/// 加载本地配置表数据
	/// </summary>
	public static bool LoadConfigData(string strFileName)
	{
		if (null == this_obj)
		{
			return false;
		}

		byte[] configBuffer = null;
		string filePathName = string.Empty;
		bool b = Singleton<CVersionManager>.singleton.IsResFileExist("Config/" + strFileName, ref filePathName);
		
		if (b == false)
		{
			return false;
		}

		byte[] tempBuffer = File.ReadAllBytes(filePathName);
		if (null == tempBuffer)
		{
			return false;
		}

		// When conversion fails the buffer stays null, so false is returned and LoaderSuccess is
		// not called.
		if (this_obj.IsNeedConvertEncoding())
		{
			try
			{
				configBuffer = System.Text.Encoding.Convert(System.Text.Encoding.GetEncoding("gb18030"), System.Text.Encoding.UTF8, tempBuffer);
			}
			catch (Exception)
			{
			}
		}
		else
		{
			configBuffer = tempBuffer;
		}

		if (null == configBuffer)
		{
			return false;
		}

		this_obj.LoaderSuccess(strFileName, configBuffer);

		// True means LoaderSuccess ran, not that its parsing succeeded.
		return true;
	}
}
