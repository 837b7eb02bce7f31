using UnityEngine;

/// <summary>
/// Keeps its object centred on its parent: after every frame's moves, its local x and y are put back
/// to 0 (depth is left alone).
/// </summary>
public class CenterObject : MonoBehaviour
{
	void LateUpdate()
	{
		Vector3 vPos = transform.localPosition;
		if (vPos.x != 0f || vPos.y != 0f)
		{
			transform.localPosition = new Vector3(0f, 0f, vPos.z);
		}
	}
}
