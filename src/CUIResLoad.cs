/*
 * Plain data record for one UI texture load: name, event, target texture, timing, state flags,
 * options and a queue weight.
 */
using UnityEngine;

public class CUIResLoad
{
	public string strName = string.Empty;
	public string strEvent = string.Empty;
    public UITexture texture = null;
    public float fTimeNow = 0.0f;
	public bool bRun = false;
	public bool bDone = false;
    public bool bSave = false;
	public bool bPreSave = false;
	public bool bAdjustPixel = false;
	public bool bFixMode = false;
	public bool bDownload = false;
	public int nQueueWeight = 0;
}
