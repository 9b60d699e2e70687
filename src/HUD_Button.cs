/*
 * Drives an on-screen button through a small state machine held in a delegate: Update calls the
 * current state method, and each state swaps the delegate to move on. Setup must supply the input
 * and sound objects before the first Update, because Idle and Click query input every frame. A
 * touch that begins inside the texture's pixel inset highlights the button. Releasing it inside
 * plays the button sound, calls Function with this button and returns to idle.
 */
using UnityEngine;

public class HUD_Button : HUD_Element
{
	
	#region Members
	delegate void FState ();
	/// <summary>
	/// Only written to the inherited iState in this file; the state logic itself follows
	/// StateMethod.
	/// </summary>
	enum eState
	{
		Idle = 0,
		onEnterClick,
		onClick,
		onLeaveClick
	};
		
	private LANROREX_Sound scrptSound;
	private LANROREX_Input scrptInput;

	public Statics.FunctionDelegate Function;
	
	private FState StateMethod;
	
	private Color colNormalColor;
	private Color colHighLightedColor;
	
	/// <summary>
	/// Touch index returned by GetTouchBegin; -1 means no touch began inside the button.
	/// </summary>
	private int iTouchIndice = 0;
	#endregion
	
	#region Functions
	
	void Awake () 
	{
	}
	
	public void Setup(LANROREX_Sound _scrptSound, LANROREX_Input _scrptInput, Statics.FunctionDelegate _Function)
	{
		scrptSound = _scrptSound;
		scrptInput = _scrptInput;
		Function = _Function;
	}
	
	// Use this for initialization
	protected override  void Start () 
	{

		base.Start();
		
		colNormalColor = curGuiTexture.color;
		// Scales every channel, alpha included, by 1.7; for example, a channel of 0.5 becomes
		// 0.85.
		colHighLightedColor = colNormalColor*1.7f;

		iState = (int) eState.Idle;
		StateMethod = Idle;

	}
	
	void Update()
	{
		
		StateMethod ();

	}
	
	public override void SetActive(bool _b)
	{
		bActive = _b;
	}
	
	public override void ActivateText(bool _b)
	{
		if(trsfText != null) trsfText.gameObject.active = _b;
	}
	
	
	void EnterIdle ()
	{
		iState = (int) eState.Idle;
		
		StateMethod = Idle;
	}
	
	void Idle ()
	{
		if(bActive)
		{
			iTouchIndice = scrptInput.GetTouchBegin(curGuiTexture.pixelInset);
			if(iTouchIndice != -1)
			{
				// Switching and calling at once lets the press react in the same frame, not on the
				// next Update.
				StateMethod = EnterClick;
				StateMethod();
			}
		}
	}
	
	void EnterClick ()
	{
		bClick = true;
		curGuiTexture.color = colHighLightedColor;
		
		iState = (int) eState.onEnterClick;
		StateMethod = Click;
		StateMethod ();
	}
	
	void Click ()
	{
		iState = (int) eState.onClick;
		if(scrptInput.GetTouchNumber() != 0)
		{
			int iTmp = scrptInput.GetTouchNumber();
			// If the stored index points past the current touch count, for example index 1 with
			// one touch, it falls back to 0.
			if(iTouchIndice+1 > iTmp)
			{
				iTouchIndice = 0;
			}
			for(int i = 0; i < iTmp; i++)
			{
				if(scrptInput.GetTouchEnded(i))
				{
					bClick = false;
					if(scrptInput.HitTest(i, curGuiTexture.pixelInset))
					{
						scrptSound.PlaySoundButton();
						StateMethod = LeaveClick;
						StateMethod ();
					}
				}
			}
		}
		else if(scrptInput.bMobile)
		{
			// On mobile, a frame with no touches cancels the press and restores the normal color.
			curGuiTexture.color = colNormalColor;
			StateMethod = EnterIdle;
			StateMethod();
		}
		else if(scrptInput.GetTouchEnded(iTouchIndice))
		{
			
			// On desktop only the stored index is checked, and a release outside the inset cancels
			// the press.
			bClick = false;
			if(scrptInput.HitTest(iTouchIndice, curGuiTexture.pixelInset))
			{
				scrptSound.PlaySoundButton();
				StateMethod = LeaveClick;
				StateMethod ();
			}
			else
			{
				curGuiTexture.color = colNormalColor;
				StateMethod = EnterIdle;
				StateMethod();
			}
		}
		
		
	}
	
	void LeaveClick ()
	{
		if(Function != null)
			Function(this);
		
		curGuiTexture.color = colNormalColor;
		
		iState = (int) eState.onLeaveClick;
		// Not called here, so idle resumes on the next Update.
		StateMethod = EnterIdle;
	}
	
	
	#endregion
}
