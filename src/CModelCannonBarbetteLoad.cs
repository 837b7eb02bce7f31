/*
 * Plain container of public fields with no behavior; callers set each field themselves.
 */
using UnityEngine;

public class CModelCannonBarbetteLoad
{
	public int nType;
	public GameObject goParent;
	public CStageAnimator goNotify;
	public int nLoadNumber;
	/// <summary>
	/// Starts at -1 until a caller assigns it.
	/// </summary>
	public int nLayer = -1;
	
	public CModelCannonBarbetteLoad(){}
}
