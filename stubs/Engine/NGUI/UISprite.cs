// Stand-in for NGUI's UIBasicSprite, UISprite, UITexture and UIAtlas. Nothing is drawn: a sprite keeps the
// atlas and sprite name it shows and its fill amount, a texture widget keeps its texture. sResource (the
// name of the bundle the atlas or texture comes from) is a field of the game's modified NGUI.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] private UIAtlas mAtlas;
	[SerializeField] private string mSpriteName = string.Empty;
	public string sResource = string.Empty;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] private Texture mTexture;
	public string sResource = string.Empty;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

}
