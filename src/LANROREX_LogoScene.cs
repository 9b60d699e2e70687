/*
 * Plays looping music and shows three logos one after another, using a delegate state machine that
 * Update calls every frame. Each Enter method destroys the previous logo, creates the next one
 * centred at the reference point (512,384) with no text, and resets the timer. Each timed state
 * then counts up to fTimerLogo, starting one fade part-way through. At the end it stores "Menu"
 * under the LevelToLoad preference and loads the LevelLoader scene, which reads that key.
 */
using UnityEngine;

public class LANROREX_LogoScene : MonoBehaviour {

    public LANROREX_Hud scrptHud;
    public AudioClip acMusic;
    /// <summary>
    /// Seconds each logo stays up; the fade points and the music ramp are fractions of it.
    /// </summary>
    public float fTimerLogo;

    private AudioSource asMusic;
    private HUD_Element scrptLblLogo;
    private float fCurTimer;
    private delegate void FState();
    private FState StateMethod;
    /// <summary>
    /// The prefab must carry a CameraFade component, since Fade reads it from each new instance.
    /// </summary>
    public Transform trsfFaderToInstantiate;
    private CameraFade scrptFade;
    /// <summary>
    /// Makes sure each logo starts only one fade; it is reset in every Enter method.
    /// </summary>
    private bool bFaded;


	// Use this for initialization
	void Start () {

        fCurTimer = 0f;

        asMusic = gameObject.AddComponent<AudioSource>();
        asMusic.clip = acMusic;
        asMusic.volume = 1;
        asMusic.loop = true;

        asMusic.Play();

        // The first Update calls EnterLogoMimeno, which creates the first logo.
        StateMethod = new FState ( EnterLogoMimeno);
	}

    // Update is called once per frame
    void Update () {
        StateMethod();
    }

    private void Fade ()
    {
        GameObject goFader = Instantiate(trsfFaderToInstantiate.gameObject) as GameObject;
        goFader.GetComponent<CameraFade>().Fade(0.7f, 0.0f, 0.7f);
    }

    private void EnterLogoMimeno ()
    {
        bFaded = false;

        scrptLblLogo = scrptHud.CreateGuiLabel("logoMimeno", 512, 384, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleLeft, null);

        StateMethod = new FState ( LogoMimeno);
        fCurTimer = 0f;
    }

    private void LogoMimeno ()
    {
        fCurTimer += Time.deltaTime;

        // The switch takes effect next frame; the fade check below still runs this frame.
        if ( fCurTimer > fTimerLogo)
            StateMethod = new FState ( EnterLogoCanal);


        // Fades at 70% of the logo time, for example at 2.1 s when fTimerLogo is 3.
        if ( !bFaded && fCurTimer > fTimerLogo*0.7f)
        {
            bFaded = true;
            Fade();
        }
    }

    private void EnterLogoCanal ()
    {

        bFaded = false;

        scrptLblLogo.DestroyElement();

        scrptLblLogo = scrptHud.CreateGuiLabel("logoCanal", 512, 384, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleLeft, null);
        StateMethod = new FState ( LogoCanal);
        fCurTimer = 0f;
    }

    private void LogoCanal ()
    {

        fCurTimer += Time.deltaTime;
        
        if ( fCurTimer > fTimerLogo)
            StateMethod = new FState ( EnterLogoZallario);

        if ( fCurTimer > fTimerLogo*0.7f && !bFaded)
        {
            bFaded = true;
            Fade();
        }
    }

    private void EnterLogoZallario ()
    {
        bFaded = false;

        scrptLblLogo.DestroyElement();
        
        scrptLblLogo = scrptHud.CreateGuiLabel("logonwaves", 512, 384, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleLeft, null);
        StateMethod = new FState ( LogoZallario);
        fCurTimer = 0f;
    }

    private void LogoZallario ()
    {

        fCurTimer += Time.deltaTime;
        
        if ( fCurTimer > fTimerLogo)
            StateMethod = new FState ( EnterLoadScene);

        // The last logo fades later, at 85%, so with 3 s at 2.55 s.
        if ( !bFaded && fCurTimer > fTimerLogo*0.85f)
        {
            bFaded = true;
            Fade();
        }

        // Music volume falls linearly from 1 to 0 over the last logo; halfway through it is 0.5.
        asMusic.volume = Mathf.Clamp (1f - (fCurTimer / fTimerLogo),0,1);
    }

    private void EnterLoadScene ()
    {
        PlayerPrefs.SetString("LevelToLoad","Menu");
        Application.LoadLevel ( "LevelLoader");
        // After the load request, the empty LoadScene state keeps Update from doing anything more.
        StateMethod = new FState ( LoadScene);
    }

    private void LoadScene ()
    {
    }
}
