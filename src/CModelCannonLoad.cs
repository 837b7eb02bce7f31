/*
 * Holds one model load's type, parent, notify animator, count and layer.
 */
using UnityEngine;

public class CModelCannonLoad {
    public int nType;
    public GameObject goParent;
    public CStageAnimator goNotify = null;
    public int nLoadNumber = 0;
    public int nLayer = -1;
}
