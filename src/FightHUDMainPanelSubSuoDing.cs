using UnityEngine;

/// <summary>
/// Lock marks over the fish the local cannon is locked on: one mark per target (the main target
/// and the second and third of a double or triple shot). Each mark follows its fish every frame and
/// hides when the fish is gone; with no target left the whole panel hides.
/// </summary>
public class FightHUDMainPanelSubSuoDing : MonoBehaviour
{
	private const int MAX_TARGET = 3;

	private GameObject[] arrGoMark = new GameObject[MAX_TARGET];
	private GameObject[] arrGoFish = new GameObject[MAX_TARGET];

	void Awake()
	{
		for (int i = 0; i < MAX_TARGET; ++i)
		{
			// Marks are named Target1 to Target3.
			Utils.AttachGameObjectByPath(ref arrGoMark[i], transform, "Target" + (i + 1));
		}
	}

	void Update()
	{
		bool bAny = false;
		for (int i = 0; i < MAX_TARGET; ++i)
		{
			bAny |= UpdateMark(i);
		}
		if (!bAny)
		{
			Utils.SetActiveSafety(gameObject, false);
		}
	}

	public void UpdateUI(GameObject goFish1, GameObject goFish2, GameObject goFish3)
	{
		arrGoFish[0] = goFish1;
		arrGoFish[1] = goFish2;
		arrGoFish[2] = goFish3;

		bool bAny = goFish1 != null || goFish2 != null || goFish3 != null;
		Utils.SetActiveSafety(gameObject, bAny);
		for (int i = 0; i < MAX_TARGET; ++i)
		{
			UpdateMark(i);
		}
	}

	/// <summary>
	/// Places mark i over its fish; answers whether the mark shows.
	/// </summary>
	private bool UpdateMark(int nIndex)
	{
		GameObject goFish = arrGoFish[nIndex];
		GameObject goMark = arrGoMark[nIndex];
		Camera cameraFight = CFightStage.singleton != null ? CFightStage.singleton.GetCamera() : null;
		bool bShow = goFish != null && goFish.activeInHierarchy && cameraFight != null && UICamera.mainCamera != null;
		Utils.SetActiveSafety(goMark, bShow);
		if (!bShow)
		{
			arrGoFish[nIndex] = null;
			return false;
		}

		if (goMark != null)
		{
			Vector3 vPos = cameraFight.WorldToViewportPoint(goFish.transform.position);
			vPos.z = 0f;
			goMark.transform.position = UICamera.mainCamera.ViewportToWorldPoint(vPos);
		}
		return true;
	}
}
