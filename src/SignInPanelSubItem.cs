/*
 * One day cell of the sign-in grid. ShowData re-finds its widgets and toggles the signed marker.
 * It sets the formatted amount, shows a VIP sprite for double entries, removes any effect clone
 * and loads the item icon. CreateEffict replaces the effect with a fresh clone of the given
 * template under EffictPanel. Because ShowData destroys the effect, SignInPanel.Init calls
 * CreateEffict after ShowData.
 */
using System;
using UnityEngine;

public class SignInPanelSubItem : MonoBehaviour
{
	private GameObject signin;

	private UITexture sprIcon;

	private UILabel labelNum;

	private UISprite sprVip;

	private GameObject effictPanel;

	private GameObject goRankEffect;

	private void Awake()
	{
		this.signin = base.transform.FindChild("signin").gameObject;
		this.sprIcon = base.transform.FindChild("Texture").GetComponent<UITexture>();
		this.labelNum = base.transform.FindChild("Label").GetComponent<UILabel>();
		this.sprVip = base.transform.FindChild("Sprite").GetComponent<UISprite>();
		this.effictPanel = base.transform.FindChild("EffictPanel").gameObject;
	}

	public void ShowData(CXMLSinginUnitConfig data, bool isSignin = false)
	{
		// The lookups are repeated so the references are set even if Awake has not run yet.
		this.signin = base.transform.FindChild("signin").gameObject;
		this.sprIcon = base.transform.FindChild("Texture").GetComponent<UITexture>();
		this.labelNum = base.transform.FindChild("Label").GetComponent<UILabel>();
		this.sprVip = base.transform.FindChild("Sprite").GetComponent<UISprite>();
		// Null data returns after the lookups and leaves the previous display unchanged.
		if (data == null)
		{
			return;
		}
		if (!isSignin)
		{
			this.signin.SetActive(false);
		}
		else
		{
			this.signin.SetActive(true);
		}
		this.labelNum.text = HandleMoneyUtilities.HandleMoney(Utils.NumberToString(data.Num, true, false));
		if (data.IsDouble)
		{
			this.sprVip.gameObject.SetActive(true);
			// Levels 1 to 8 map to "v1" to "v8"; any other level gives an empty sprite name.
			string spriteName = this.VipNane(data.VipLevel);
			this.sprVip.spriteName = spriteName;
		}
		else
		{
			this.sprVip.gameObject.SetActive(false);
		}
		if (this.goRankEffect != null)
		{
			// The clone is unregistered before being destroyed, matching the registration in
			// CreateEffict.
			NGUITools.UnRegisterUIEffect(this.goRankEffect);
			UnityEngine.Object.Destroy(this.goRankEffect);
		}
		CResManager.singleton.LoadItemUIRes(this.sprIcon, data.Itemid, string.Empty, false, false);
	}

	private string VipNane(int vipLevel)
	{
		string result = string.Empty;
		switch (vipLevel)
		{
		case 1:
			result = "v1";
			break;
		case 2:
			result = "v2";
			break;
		case 3:
			result = "v3";
			break;
		case 4:
			result = "v4";
			break;
		case 5:
			result = "v5";
			break;
		case 6:
			result = "v6";
			break;
		case 7:
			result = "v7";
			break;
		case 8:
			result = "v8";
			break;
		}
		return result;
	}

	public void CreateEffict(GameObject go)
	{
		if (this.goRankEffect != null)
		{
			NGUITools.UnRegisterUIEffect(this.goRankEffect);
			UnityEngine.Object.Destroy(this.goRankEffect);
		}
		if (go != null)
		{
			this.goRankEffect = NGUITools.AddChild(this.effictPanel, go);
			// The clone keeps the template's local position within its new parent.
			this.goRankEffect.transform.localPosition = go.transform.localPosition;
			this.goRankEffect.SetActive(true);
			NGUITools.RegisterUIEffect(this.goRankEffect);
		}
	}
}
