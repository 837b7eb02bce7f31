using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's button. A click while isEnabled plays the click sound and runs onClick; while not, its
/// collider is off and nothing on it (a UIEventListener too) gets the click. The button type
/// sets the sound (a type's own or the one its caller names) and, for ScaleButton, shrinks the button
/// while it is pressed. isGrayModel tints the button's sprite and texture with the gray colour instead
/// of the normal one; it does not stop clicks.
/// </summary>
public class ExButton : MonoBehaviour
{
	public enum BtnType
	{
		NormalButton,
		ScaleButton,
		TabBttton,
		PageTurn,
		Custom,
	}

	private const float PRESS_SCALE = 0.9f;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected BtnType m_eBtnType = BtnType.NormalButton;
	private string m_strSound = CSoundEffectDefine.BY_COM_BTN_1;
	private bool m_bEnabled = true;
	private bool m_bGrayModel = false;
	private Color m_colorNormal = Color.white;
	private Color m_colorGray = Color.gray;
	private bool m_bPressed = false;
	private Vector3 m_vScaleUp = Vector3.one;

	public bool isEnabled
	{
		get { return m_bEnabled; }
		set
		{
			m_bEnabled = value;
			// As NGUI's UIButton: its collider goes with it, so a disabled button takes no click at all.
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			if (!m_bEnabled)
			{
				OnPress(false);
			}
		}
	}

	public bool isGrayModel
	{
		get { return m_bGrayModel; }
		set
		{
			m_bGrayModel = value;
			UpdateColor();
		}
	}

	/// <summary>
	/// An empty strSound keeps the type's own sound; Custom has none of its own.
	/// </summary>
	public void SetBtnType(BtnType eType, string strSound = "")
	{
		m_eBtnType = eType;
		m_strSound = string.IsNullOrEmpty(strSound) ? GetTypeSound(eType) : strSound;
	}

	/// <summary>
	/// Large confirm / claim buttons: they shrink when pressed.
	/// </summary>
	public void SetBtnTypeToBigBtn()
	{
		SetBtnType(BtnType.ScaleButton, CSoundEffectDefine.BY_COM_BTN_2);
	}

	/// <summary>
	/// Main hall buttons: they shrink when pressed and use the hall button sound.
	/// </summary>
	public void SetBtnTypeToMainHud()
	{
		SetBtnType(BtnType.ScaleButton, CSoundEffectDefine.BY_LOBBY_BTN_1);
	}

	public void SetGrayColor(Color colorNormal, Color colorGray)
	{
		m_colorNormal = colorNormal;
		m_colorGray = colorGray;
		UpdateColor();
	}

	/// <summary>
	/// Makes callback the button's only click handler.
	/// </summary>
	public void Onclick(EventDelegate.Callback callback)
	{
		EventDelegate.Set(onClick, callback);
	}

	private static string GetTypeSound(BtnType eType)
	{
		switch (eType)
		{
			case BtnType.NormalButton:
				return CSoundEffectDefine.BY_COM_BTN_1;
			case BtnType.ScaleButton:
				return CSoundEffectDefine.BY_COM_BTN_2;
			case BtnType.TabBttton:
				return CSoundEffectDefine.BY_COM_BTN_3;
			case BtnType.PageTurn:
				return CSoundEffectDefine.BY_COM_BTN_4;
		}
		return string.Empty;
	}

	private void UpdateColor()
	{
		Color color = m_bGrayModel ? m_colorGray : m_colorNormal;
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null)
		{
			sprite.color = color;
		}
		UITexture texture = GetComponent<UITexture>();
		if (texture != null)
		{
			texture.color = color;
		}
	}

	void OnPress(bool isPressed)
	{
		if (isPressed && (!m_bEnabled || m_eBtnType != BtnType.ScaleButton))
		{
			return;
		}
		if (isPressed == m_bPressed)
		{
			return;
		}
		m_bPressed = isPressed;
		if (isPressed)
		{
			m_vScaleUp = transform.localScale;
			transform.localScale = m_vScaleUp * PRESS_SCALE;
		}
		else
		{
			transform.localScale = m_vScaleUp;
		}
	}

	void OnClick()
	{
		if (!m_bEnabled)
		{
			return;
		}
		if (!string.IsNullOrEmpty(m_strSound) && CSoundManager.singleton != null)
		{
			CSoundManager.singleton.PlayEffect(m_strSound);
		}
		EventDelegate.Execute(onClick);
	}

	void OnDisable()
	{
		OnPress(false);
	}
}
