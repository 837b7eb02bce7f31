/*
 * Plain container holding a parent object, load number and path, with no behavior.
 */
using UnityEngine;

public class CModelMaterialLoad
{
	public GameObject goParent;
	public int nLoadNumber;
	/// <summary>
	/// Starts empty rather than null.
	/// </summary>
	public string strPath = string.Empty;
	
	public CModelMaterialLoad(){}
}
