/*
 * Full-screen fade overlay that adds its own GUITexture in Awake and drives its alpha in Update
 * through phases. It fades over the in duration, holds for the stay time, fades from opaque back
 * to clear over the out duration, then destroys its GameObject. Fade starts from transparent and
 * FadeOut from opaque. Stay(true) pauses progress, and the overlay is hidden while the time scale
 * is 0.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour 
{

	private float fCur;
	private float fFrom;
	private float fTo;
	private float fDuration;
	private float fDurationInitIn;
	private float fDurationInitStay;
	private float fDurationInitOut;
	private float fCurDurationInit;
	
	private GameObject goGuiTexture;
	private Color textureColor;
	
	private int iPhase;
	
	private bool bStay;
	
	void Awake () 
	{
		iPhase = 0;
		fCur = 0f;
		fFrom = 0f;
		fTo = 0f;
		fDuration = 0f;
		gameObject.AddComponent<GUITexture>();
		guiTexture.texture = Instantiate(Resources.Load("GuiTextures/fader")) as Texture;
		transform.position = new Vector3(0,0,100);
		// Zero scale lets pixelInset alone set the on-screen size, here twice the screen so it
		// covers it fully; the z of 100 orders it in front of GUI elements with a lower z.
		transform.localScale = new Vector3(0,0,1);
		guiTexture.pixelInset = new Rect(0,0,Screen.width*2,Screen.height*2);
	}
	
	public void Fade(float _fDurationIn, float _fDurationStay, float _fDurationOut)	
	{
		iPhase = 1;
		fFrom = 0f;
		fTo = 1f;
		fDuration = _fDurationIn;
		
		fDurationInitIn = _fDurationIn;
		fDurationInitStay = _fDurationStay;
		fDurationInitOut = _fDurationOut;
		fCurDurationInit = fDurationInitIn;
		
		
		textureColor = guiTexture.color;
		textureColor.a =  0f;
		guiTexture.color = textureColor;
		
		bStay = false;
	}
	
	public void FadeOut(float _fDurationStay, float _fDurationOut)
	{
		iPhase = 1;
		fFrom = 1f;
		fTo = 0f;
		
		fDurationInitStay = _fDurationStay;
		fDurationInitOut = _fDurationOut;
		fCurDurationInit = fDurationInitIn;
		
		
		textureColor = guiTexture.color;
		textureColor.a =  1f;
		guiTexture.color = textureColor;
		
		bStay = false;
	}
	
	public void Stay(bool _bStay)
	{
		bStay = _bStay;
	}
	
	void Update () {
		
		if(Time.timeScale == 0f)
		{
			textureColor.a = 0f;
			guiTexture.color = textureColor;
		}
		else if(!bStay)
		{
			
		if(fDuration > 0f)
		{
			fDuration = Mathf.Clamp(fDuration - Time.deltaTime,0,fDuration);
			// Interpolates linearly from fFrom to fTo by the elapsed fraction; e.g. 0.25 s left of
			// a 1 s fade-in gives (1 - 0.25) × 1 + 0 = 0.75 alpha.
			fCur = (1f - (fDuration / fCurDurationInit))*(fTo-fFrom) + (fFrom);
			
			textureColor.a = fCur;
			guiTexture.color = textureColor;
			
		}
		else if (iPhase != 0)
		{
			// Once a fade finishes, phase 1 counts down the stay time and phase 2 sets up the fade
			// from 1 to 0 and sets phase 0. The next finished fade with phase 0 destroys the
			// object.
			if(iPhase == 1)
			{
				fDurationInitStay -= Time.deltaTime;
				if(fDurationInitStay < 0)
				{
					iPhase = 2;
				}
			}
			else
			{
				iPhase = 0;
				fCurDurationInit = fDurationInitOut;
				fDuration = fDurationInitOut;
				fTo = 0;
				fFrom = 1;
			}
		}
		else 
		{
			Destroy(gameObject);
		}
		}
	}
}
