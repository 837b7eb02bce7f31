/*
 * Plays the start-up splash images one at a time, fading each in over m_fadeTime, then loads
 * LoginScene once all have shown and m_waitTime has passed since the scene began.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartScene : MonoBehaviour {
	
	public List<SpriteRenderer> splashList; 
	
	float m_waitTime = 2.5f; 	
	float m_fadeTime = 0.5f;
	float m_time;
	GameObject m_background;
	
	int m_nIndex;
	bool isFading;
	bool isFinish;
	
	public void Awake()
	{
		m_background = transform.FindChild("Background").gameObject;
	}
	
	// Use this for initialization
	void Start () {
		if (splashList != null)
		{
			int layerBackground = m_background.layer;
			for (int i=0; i<splashList.Count; i++)
			{
				if (splashList[i] == null)
				{
					continue;
				}
				// Splashes take the Background's layer and start hidden; DoFade turns each one on.
				splashList[i].gameObject.layer = layerBackground;
				splashList[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void Update()
	{
		m_time += Time.deltaTime;
		
		// m_time counts from scene start, not from the end of the splashes: three 0.5 s fades
		// finish near 1.5 s, and the load still waits for 2.5 s.
		if (m_time > m_waitTime && isFinish)
		{
			m_time = 0;
			Application.LoadLevel("LoginScene");
		}
		
		if (!isFinish)
		{
			if (!isFading)
			{
				if (m_nIndex >= splashList.Count)
				{
					 isFinish = true;
					 return;
				}
				if (splashList[m_nIndex] != null)
				{
					isFading = true;
					StartCoroutine(DoFade(splashList[m_nIndex], 0.0f, 1.0f, m_fadeTime));
				}
				m_nIndex++;
			}
			
		}
	}
	
	IEnumerator DoFade(SpriteRenderer renderer, float startValue, float endValue, float fadeTime)
	{
		renderer.gameObject.SetActive(true);
		float time = 0.0f;
		Material _material = renderer.material;
		Color _oriColor = _material.color;
		while (time < fadeTime)
		{
			time += Time.deltaTime;
			// InverseLerp(0, 1, t) is t clamped to 0..1, so alpha rises linearly over fadeTime.
			_material.color = new Color(_oriColor.r, _oriColor.g, _oriColor.b, Mathf.InverseLerp(startValue, endValue, time / fadeTime));	
			yield return null;
		}
		_material.color = new Color(_oriColor.r, _oriColor.g, _oriColor.b, endValue);
		isFading = false;
	}
}
