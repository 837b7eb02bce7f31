using UnityEngine; 

public class CStageCamrea : MonoBehaviour 
{ 
	//背景のR値 
	private float m_backgroundColorR = 0.0f; 
	
	//背景のG値 
	private float m_backgroundColorG = 0.0f; 
	
	//背景のB値 
	private float m_backgroundColorB = 0.0f; 
	
	//背景のA値 
	private float m_backgroundColorAlpha = 0.0f; 
	
	//揺れ中かを判定するフラグ 
	protected bool m_isShaking = false; 
	
	//Cameraコンポーネント 
	private Camera m_camera = null; 
	

	//揺れのリセット 
	private void ResetShaking() 
	{ 
		m_isShaking = false; 
	} 

	//初期化処理 
	public void Awake() 
	{ 
		m_camera = GetComponent<Camera> (); 

		// Without a Camera component every camera setter here does nothing.
		if( m_camera != null ) 
		{ 
			//背景色を設定 
			m_camera.backgroundColor = new Color( m_backgroundColorR / 255 , m_backgroundColorG / 255 , m_backgroundColorB / 255 , m_backgroundColorAlpha / 255 ); 
		} 
	} 
	
	/*==================================================================== 
	 * PUBLIC関数  
	 *===================================================================*/ 
	
	/******************************************** 
	 *	Cameraコンポーネントの取得 
	 *  
	 * params  : 
	 * return  : Cameraコンポーネント 
	 *  
	 *******************************************/ 
	public Camera GetCamera() 
	{ 
		return m_camera; 
	} 
	
	/******************************************** 
	 *	画面揺れ 
	 *  
	 * params  :  int scale    「揺れ大きさ」 
	 * 			  float time   「時間指定、指定なしは設定の揺れ時間」 
	 * return  :   なし 
	 *  
	 *******************************************/   
	public void Shake( int scale , float time = 0.0f) 
	{ 
		// A zero or negative scale does nothing and leaves m_isShaking as it was.
		if( scale > 0 ) 
		{ 
			m_isShaking = true; 

			// The scale is in hundredths of a unit and shakes only the Y axis, e.g. 5 gives 0.05.
			float shakeValue = scale * 0.01f; 


			// The shake always runs for the configured time; a given time only changes when
			// m_isShaking is cleared.
			iTween.ShakePosition(this.gameObject, new Vector3(0,shakeValue,0), CConfig.Config.GetShakeScreenTime()); 

			// A time of zero or less falls back to the configured shake time.
			if( time > 0.0f ) 
			{ 
				// Invoke finds the method by its name string, so renaming ResetShaking breaks this
				// without a compile error.
				Invoke("ResetShaking" , time); 
			} 
			else 
			{ 
				Invoke("ResetShaking" , CConfig.Config.GetShakeScreenTime()); 
			} 
		} 
	} 
	
	
	/******************************************** 
	 *	画面揺れのクリア(揺れの強制終了) 
	 *  
	 * params  :  なし 
	 * return  :  なし 
	 *  
	 *******************************************/ 
	public void ClearShake() 
	{ 
		ResetShaking(); 

		// The flag is cleared first, then a zero-size, zero-length shake is started.
		iTween.ShakePosition(this.gameObject, Vector3.zero, 0.0f); 
	} 
	
	
	/******************************************** 
	 *	位置の設定 
	 *  
	 * params  : Vector3 position   「位置座標」 
	 * return  : なし 
	 *  
	 *******************************************/ 
	public void SetPosition( Vector3 position ) 
	{ 
		transform.position = position; 
	} 
	
	/******************************************** 
	 *	回転角度の設定 
	 *  
	 * params  : Vector3 rotation    「回転角度」 
	 * return  : なし 
	 *  
	 *******************************************/ 
	public void SetRotation( Vector3 rotation ) 
	{ 
		// Rotation is relative to the parent, while SetPosition sets a world position.
		transform.localEulerAngles = rotation; 
	} 
	
	
	/******************************************** 
	 *	背景色の設定 
	 *  
	 * params  : float r          「Red値 0.0f ~ 255.0f」 
	 * 			  float g          「Green値 0.0f ~ 255.0f」 
	 * 			  float b          「Blue値 0.0f ~ 255.0f」 
	 * 			  float alpha      「A値 0.0f ~ 255.0f」 
	 * return  :    なし 
	 *  
	 *******************************************/ 
	public void SetBackgroundColor( float r, float g , float b , float alpha ) 
	{ 
		// The values are kept even when there is no camera yet, so Awake applies any colour set
		// before it ran.
		m_backgroundColorR = r; 
		m_backgroundColorG = g; 
		m_backgroundColorB = b; 
		m_backgroundColorAlpha = alpha; 

		// Colour inputs are 0–255 and are divided by 255 into Unity's 0–1 range, e.g. 128 gives
		// about 0.502.
		if( m_camera != null ) 
		{ 
			//背景色を設定 
			m_camera.backgroundColor = new Color( m_backgroundColorR / 255 , m_backgroundColorG / 255 , m_backgroundColorB / 255 , m_backgroundColorAlpha / 255 ); 
		} 
	} 

	/******************************************** 
	 *	環境光色の設定 
	 *  
	 * params  : float r          「Red値 0.0f ~ 255.0f」 
	 * 			  float g          「Green値 0.0f ~ 255.0f」 
	 * 			  float b          「Blue値 0.0f ~ 255.0f」 
	 * 			  float alpha      「A値 0.0f ~ 255.0f」 
	 * return  :    なし 
	 *  
	 *******************************************/ 
	public void SetAmbientLight( float r, float g , float b , float alpha ) 
	{ 
		// This is scene-wide render setting, not a per-camera value.
		RenderSettings.ambientLight = new Color( r / 255,g / 255,b / 255,alpha / 255 ); 
	} 
	
	

	/******************************************** 
	 *	平行投影フラグの設定 
	 *  
	 * params  :   bool flag　　「投影方法(true：平行投影・false：透視投影)」 
	 * return  :   なし 
	 *  
	 *******************************************/ 
	public void SetOrthographic( bool flag ) 
	{ 
		if( m_camera != null ) 
		{ 
			m_camera.orthographic = flag; 
		} 
	} 

	/******************************************** 
	 *	視野角の設定 
	 *  
	 * params  :   float value　　「視野角(1.0 ~ 180.0」 
	 * return  :   なし 
	 *  
	 *******************************************/ 
	public void SetPerpectiveFieldOfView( float value ) 
	{ 
		if( m_camera != null ) 
		{ 
			m_camera.fieldOfView = value; 
		} 
	} 
	
	
	/******************************************** 
	 *	画面サイズの設定 
	 *  
	 * params  :   float value　　「画面サイズ(1.0 ~ 360.0)」 
	 * return  :   なし 
	 *  
	 *******************************************/ 
	public void SetOrthographicSize( float value ) 
	{ 
		if( m_camera != null ) 
		{ 
			m_camera.orthographicSize = value; 
		} 
	} 

	/******************************************** 
	 *	視界の設定 Near Far 
	 *  
	 * params  :   float near　　「Near値(0.01f ～)」 
	 * 			   float far 　　「Far値(0.01f ～)」 
	 * return  :   なし 
	 *  
	 *******************************************/ 
	public void SetNearFar( float near , float far ) 
	{ 
		if( m_camera != null ) 
		{ 
			m_camera.nearClipPlane = near; 
			m_camera.farClipPlane = far; 
		} 
	}
	
	
	/******************************************** 
	 *	フォグの設定 
	 *  
	 * params  : float start  「始点」 
	 * 			   float end   「終点」 
	 * 			   float r     「Rカラー」 
	 * 			   float g     「Gカラー」 
	 * 			   float b　　 「Bカラー」 
	 * 			   float alpha 「透明度」 
	 * return  :   なし 
	 *  
	 *******************************************/ 
		public void SetFog( float start , float end , float r , float g ,float b , float alpha ) 
		{ 
			// Fog is turned off unless both distances are above zero.
			if( ( start > 0 ) && ( end > 0 ) ) 
			{ 
				RenderSettings.fog = true; 
				RenderSettings.fogMode = FogMode.Linear; 

				RenderSettings.fogStartDistance = start; 
				RenderSettings.fogEndDistance = end; 

				RenderSettings.fogColor = new Color( r / 255 , g / 255 , b / 255 , alpha / 255 ); 
			} 
			else 
			{
				RenderSettings.fog = false;
			} 
		} 
} 
