/*
 * Keeps one CLightingEffect record per lighting effect type ID. AppendLightingEffect adds a record
 * once per ID, SetLightingEffect fills in its object later, and GetLightingEffect returns that
 * object, or null when no record or object exists. SetLightingEffect on an ID that was never
 * appended does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CStageLightingEffectManager : Singleton<CStageLightingEffectManager> 
{
	List<CLightingEffect> m_lightingEffectList = new List<CLightingEffect> ();
	
	public void AppendLightingEffect(int lightingEffectTypeID)
	{
		//是否有这个场景的配置
		for(int i=0; i<m_lightingEffectList.Count; i++)
		{
			if(m_lightingEffectList[i].lightingEffectTypeID == lightingEffectTypeID)
			{
				return;
			}
		}
		
		CLightingEffect lightingEffect = new CLightingEffect();
		lightingEffect.lightingEffectTypeID = lightingEffectTypeID;
		
		m_lightingEffectList.Add(lightingEffect);
	}
	
	public void SetLightingEffect(int lightingEffectTypeID, Object lightingEffect)
	{
		//是否有这个场景的配置
		for(int i=0; i<m_lightingEffectList.Count; i++)
		{	
			if(m_lightingEffectList[i].lightingEffectTypeID == lightingEffectTypeID)
			{
				m_lightingEffectList[i].lightingEffect = lightingEffect;
				return;
			}
		}
	}

	public Object GetLightingEffect(int lightingEffectTypeID)
	{
		//是否有这个场景的配置
		for(int i=0; i<m_lightingEffectList.Count; i++)
		{	
			if(m_lightingEffectList[i].lightingEffectTypeID == lightingEffectTypeID)
			{
				return m_lightingEffectList[i].lightingEffect;
			}
		}
		
		return null;
	}

	public void Clear()
	{
		// Each record's own Clear runs before the list is emptied.
		for (int i=0; i<m_lightingEffectList.Count; i++)
		{
			m_lightingEffectList[i].Clear();
			m_lightingEffectList[i] = null;
		}

		m_lightingEffectList.Clear ();
	}
}
