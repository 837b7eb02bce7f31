/*
 * Holds one texture-map load's parent object, load count and path.
 */
using UnityEngine;

public class CModelTextureMapLoad {
    public GameObject goParent;
    public int nLoadNumber = 0;
    public string strPath = string.Empty;
}
