using UnityEngine;

/// <summary>
/// 记忆数据
/// </summary>
public class CLocalData
{
	/// <summary>
	/// Volumes go from 0 to 1. Both start at 1, which is full volume.
	/// </summary>
	public float nMusicVolume = 1.0f;	    //背景音量
	public float nSoundVolume = 1.0f;       //音效音量

	public bool bPlayEffects = false;	//播放特殊效果
	public int nDefinition;	        //画质
    public int nLanguageType;      //语言
}
