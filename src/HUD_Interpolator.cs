/*
 * Slides a HUD label's text in from above the screen, holds it about a second, then slides it back
 * out, exposing bComboIsOver so callers know when the next message may start. ShowEaseElastic
 * starts an iTween value tween whose per-step callback moves the text, and the state delegate run
 * each frame steps from Appear to Disappear.
 */
using System.Collections;
using UnityEngine;

public class HUD_Interpolator : MonoBehaviour 
{
	private delegate void FState();
	private FState StateMethod;
	void Start() 
	{ 
		bComboIsOver = true;
		StateMethod = Idle;
		
		curGuiText = GetComponent<HUD_Element>().trsfText.guiText;
		fScreenWitdh = Screen.width;
		fScreenHeight = Screen.height;
		// Targets are given for a 1024x768 layout and scaled, so 484 on a 1536-high screen becomes
		// 968.
		fWidthRatio = fScreenWitdh / 1024.0f;
		fHeightRatio = fScreenHeight / 768.0f;
	}
	
	void Update() 
	{
		StateMethod();
	}

	int iPhase;
	GUIText curGuiText;
	float fScreenWitdh;
	float fScreenHeight;
	float fWidthRatio;
	float fHeightRatio;
	float fTimerDisappear;
	public bool bComboIsOver;
	
	Vector2 ConvertPosition(float _fX, float _fY)
	{
		return new Vector2(_fX * fWidthRatio, _fY * fHeightRatio);
	}

	public void ShowEaseElastic(float _fYDist)
	{
		bComboIsOver = false;
		Hashtable ht = iTween.Hash("from", Screen.height * 1.1f, 
									   "to", ConvertPosition(0.0f, _fYDist).y, 
		                               "time", 1,
		                               "easeType", iTween.EaseType.easeOutElastic,
		                               "onUpdate", "Translate");
		iTween.ValueTo(gameObject, ht);
		StateMethod = EnterAppear;
		StateMethod();
	}

	private void Translate(float _y)
	{
		// Each step resets the hold timer, so Appear's one-second hold counts from the last
		// entrance step.
		fTimerDisappear = 1.0f;
		Vector2 vPos = curGuiText.pixelOffset;
		vPos.y = _y;
		curGuiText.pixelOffset = vPos;
	}

	private void TranslateDisappear(float _y)
	{
		fTimerDisappear = 1.0f;
		Vector2 vCurPos = curGuiText.pixelOffset;
		// The animation is marked over only when a step leaves y unchanged.
		if(vCurPos.y == _y)
			bComboIsOver = true;
		vCurPos.y = _y;
		curGuiText.pixelOffset = vCurPos;
	}

	private void EnterIdle()
	{
		StateMethod = Idle;
	}

	private void Idle()
	{
	}

	private void EnterAppear()
	{
		fTimerDisappear = 1.0f;
		StateMethod = Appear;
		StateMethod();
	}

	private void Appear()
	{
		fTimerDisappear -= Time.deltaTime;
		if(fTimerDisappear < 0.0f)
		{
			StateMethod = EnterDisappear;
			StateMethod();
		}
	}

	private void EnterDisappear()
	{
		Hashtable ht = iTween.Hash("from", curGuiText.pixelOffset.y,
		                               "to", Screen.height * 1.1f,
		                               "time", 1,
		                               "easeType", iTween.EaseType.easeOutElastic,
		                               "onUpdate", "TranslateDisappear");
		iTween.ValueTo(gameObject, ht);
		StateMethod = Disappear;
		StateMethod();
	}

	private void Disappear()
	{
	}


}
