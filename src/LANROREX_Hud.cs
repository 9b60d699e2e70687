/*
 * Builds HUD pieces (textured backgrounds, buttons, labels and GUIText texts) placed in 1024x768
 * reference coordinates and converted to the real screen. Awake records the screen size and
 * ratios, and picks a texture folder and scale factor from the screen height; every later create
 * call reads these values. The public CreateGuiButton, CreateGuiLabel and CreateText overloads
 * call private builders. Each builder loads a prefab, sets its pixelInset from ConvertPosition,
 * ConvertSize and the anchor, and can add a text object one z-order higher at the same converted
 * point. The background and text transforms are then stored on the returned HUD_Button or
 * HUD_Label.
 */
using UnityEngine;

/* The Hud is a component that creates the ingame graphics (textures, buttons, labels and texts)
 * scaled to the screen, using a 1024x768 reference layout.
 * This script is common to all the state that implements a Hud.
 */

public class LANROREX_Hud : MonoBehaviour {


    /// <summary>
    /// Must be assigned before Awake runs, because SetupVariables reads scrptInput from it; buttons
    /// also read scrptSound from it and texts read fonts from scrptAssets.
    /// </summary>
    public LANROREX_Variables scrptVariables;

    // Private variables
    private LANROREX_Input scrptInput;

    private Statics.FunctionDelegate Function;

    private Texture texCadre = null;

    /// <summary>
    /// Only SetupVariables sets these, once in Awake, so a later resolution change does not affect
    /// elements built afterwards.
    /// </summary>
    private float fScreenWitdh;
    private float fScreenHeight;

    /// <summary>
    /// Screen size divided by the 1024x768 reference; for example a 2048x1536 screen gives 2 and 2.
    /// </summary>
    private float fWidthRatio;
    private float fHeightRatio;

    /// <summary>
    /// Folder prefix for button and label prefabs; Awake picks it together with fScaleFactor.
    /// </summary>
    private string sTexturesPath;
    /// <summary>
    /// Extra multiplier that ConvertSize applies to texture pixel sizes; SetScaleFactor multiplies
    /// into it rather than replacing it.
    /// </summary>
    private float fScaleFactor;



	// Use this for initialization
	void Awake () {

        // game must not be paused !!!
        Time.timeScale = 1.0f;

        // Runs before the branch below so that the ratios and the input reference are ready before
        // any element is created.
        SetupVariables();

        // A screen 500 pixels tall or less uses the low-resolution folder with factor 2; a
        // 768-high screen takes the else branch with 1.25.
        if (Screen.height <= 500)
        {
            sTexturesPath = "GuiTextures/";
            fScaleFactor = 2;
        }
        else
        {
            sTexturesPath = "GuiTexturesHigh/";
            fScaleFactor = 1.25f;
        }
	}

	// Update is called once per frame
	void Update () {

	
	}

    private void SetupVariables ()
    {
        scrptInput = scrptVariables.scrptInput;

        fScreenWitdh = Screen.width;
        fScreenHeight = Screen.height;

        // Float division because the fields are floats; an 800x600 screen gives 0.78125 for both
        // ratios.
        fWidthRatio = fScreenWitdh / 1024;
        fHeightRatio = fScreenHeight / 768;

    }


	// --------------------------------------------------------------
	// Name :   CreateGuiTextureProportionnalToScreen
	// Description : create a texture (single background like cadre or velox icon)
	// @arg _sTextureName : the texture name, loaded from 'TexturesHud/'.
    // @arg _fX is a fraction of the screen width.
    // @arg _fY is a fraction of the screen height.
    // @arg _fWidth is a fraction of the screen width.
    // @arg _fHeight is a fraction of the screen height.
	// --------------------------------------------------------------
    private GameObject CreateGuiTextureProportionnalToScreen ( string _sTextureName,  float _fX,  float _fY,  float _fWidth,  float _fHeight, float _fZOrder)
    {
		// Unlike the other builders, position and size here are fractions of the screen rather
		// than reference pixels, so _fX 0.5 on a 1280-wide screen gives x 640. The object gets the
		// same name whatever texture is passed.
		GameObject goGuiTexture = new GameObject("cadreContact");
		goGuiTexture.AddComponent<GUITexture>();
		
		goGuiTexture.guiTexture.texture = Instantiate(Resources.Load("TexturesHud/"+_sTextureName)) as Texture;
		// Zero x/y scale means the GUITexture is drawn only from its pixelInset, and the z value
		// orders overlapping GUI elements.
		goGuiTexture.transform.position = new Vector3 (0,0,_fZOrder);
		goGuiTexture.transform.localScale = new Vector3 (0,0,1);
		goGuiTexture.guiTexture.pixelInset = new Rect(_fX * fScreenWitdh, _fY*fScreenHeight, fScreenWitdh *_fWidth,fScreenHeight * _fHeight);
		
        return goGuiTexture;
    }

    // replaces a "CHARACTER_n" key in the text by the localized character name
    public string ExtractCharacterName ( string _Text)
    {
        // Only the first occurrence is replaced, and exactly one character after the 10-character
        // prefix is read. "Hi CHARACTER_3!" gives index 3, reads '3' at 13, keeps "!" from 14 and
        // returns "Hi " plus the text for CHARACTER_3 plus "!". "CHARACTER_12" reads only the 1
        // and leaves "2" in the text. int.Parse throws FormatException on a non-digit, and a key
        // at the very end of the string makes Substring throw ArgumentOutOfRangeException.
        int index = _Text.IndexOf("CHARACTER_");

        string newText = _Text;

        if ( index != -1 )
        {
            int iCharacter = int.Parse(_Text.Substring(index + 10,1));

            newText = _Text.Substring(0,index) + Language.Get("CHARACTER_" + iCharacter) + _Text.Substring(index + 11,_Text.Length - (index + 11));
        }

        return newText;
    }

    // ratio with our reference is always 1024x768
    private Vector2 ConvertPosition ( float _fX, float _fY)
    {
        // Scales each axis on its own, so on a 1280x800 screen the reference centre (512,384)
        // becomes (640,400).
        return new Vector2(_fX*fWidthRatio,_fY*fHeightRatio);
    }

    private Vector2 ConvertSize ( float _fX, float _fY)
    {
        // When this holds, both axes use the smaller of the two ratios so textures keep their
        // aspect ratio. On 1280x800 the ratios are 1.25 and about 1.0417; a 200x100 texture with
        // factor 1.25 becomes about 260.4x130.2.
        if ( fScreenWitdh != fWidthRatio && fScreenHeight!= fHeightRatio)
        {
            float fX;
            float fY;

            if ( fHeightRatio <= fWidthRatio)
            {
                fX = _fX * fHeightRatio;
                fY = _fY * fHeightRatio;
            }
            else
            {
                fX = _fX * fWidthRatio;
                fY = _fY * fWidthRatio;
            }

            return new Vector2(fX * fScaleFactor, fY * fScaleFactor );
        }
        return new Vector2(_fX * fScaleFactor, _fY * fScaleFactor);
    }

    /// <summary>
    /// Multiplies into the current factor, so calls compound: 1.25 then 0.8 gives 1.0, and another
    /// 0.8 gives 0.8. Only elements created afterwards are affected, since ConvertSize reads the
    /// value at creation.
    /// </summary>
    public void SetScaleFactor (float _fScaleFactor)
    {
        fScaleFactor *= _fScaleFactor;
    }

    // ratio column depend on the graphic designer graph
    private Transform CreateGuiButtonProportionnalToTexture ( string _sTextureName,  float _fX,  float _fY,  int _iZOrder, LANROREX_Statics.GuiAnchor _TextureAnchor, Statics.FunctionDelegate _callBack)
    {

        GameObject guiButton;

        // The resource must be a prefab GameObject carrying a GUITexture with a texture, because
        // its size is read below.
        guiButton = Instantiate(Resources.Load(sTexturesPath + _sTextureName)) as GameObject;

        guiButton.AddComponent<HUD_Button>();

        // The button gets the shared sound and input scripts plus the callback it will invoke.
        guiButton.GetComponent<HUD_Button>().Setup(scrptVariables.scrptSound, scrptInput, _callBack);

        // The on-screen size comes from the artwork's pixel size rather than from a passed size.
        float fWidth = guiButton.guiTexture.texture.width;
        float fHeight = guiButton.guiTexture.texture.height;

        Vector2 v2Position = ConvertPosition(_fX,_fY);  
        Vector2 v2Size = ConvertSize(fWidth,fHeight);

        guiButton.transform.position = new Vector3 ( 0,0, _iZOrder);
        guiButton.transform.localScale = new Vector3 ( 0,0,1);

        // The anchor says which point of the rectangle sits on the converted position. At 1024x768
        // with a 200x100 texture and factor 1, MiddleCenter at (512,384) gives
        // Rect(412,334,200,100), and MiddleRight gives x 312.
        switch (_TextureAnchor)
        {
        case LANROREX_Statics.GuiAnchor.MiddleCenter:
            guiButton.guiTexture.pixelInset = new Rect( v2Position.x-v2Size.x/2,v2Position.y- v2Size.y/2,v2Size.x,v2Size.y);
            break;
        case LANROREX_Statics.GuiAnchor.MiddleRight:
            guiButton.guiTexture.pixelInset = new Rect( v2Position.x-v2Size.x,v2Position.y- v2Size.y/2,v2Size.x,v2Size.y);
            break;
        case LANROREX_Statics.GuiAnchor.MiddleLeft:
            guiButton.guiTexture.pixelInset = new Rect( v2Position.x,v2Position.y- v2Size.y/2,v2Size.x,v2Size.y);
            break;
        case LANROREX_Statics.GuiAnchor.LowerLeft:
            guiButton.guiTexture.pixelInset = new Rect( v2Position.x,v2Position.y,v2Size.x,v2Size.y);
            break;
        case LANROREX_Statics.GuiAnchor.LowerCenter:
            guiButton.guiTexture.pixelInset = new Rect( v2Position.x-v2Size.x/2,v2Position.y,v2Size.x,v2Size.y);
            break;
        // Any other anchor leaves the prefab's own pixelInset unchanged.
        default:
            break;
        }

        return guiButton.transform;

    }

    // ratio column depend on the graphic designer graph
    private Transform CreateGuiLabelProportionnalToTexture ( string _sTextureName,  float _fX,  float _fY,  int _iZOrder, LANROREX_Statics.GuiAnchor _TextureAnchor, Statics.FunctionDelegate _callBack)
    {
        GameObject guiLabel = null;

        // With an empty name, a bare object holding only HUD_Label is created without a
        // GUITexture, so the position and anchor are ignored and only an attached text shows.
        if ( _sTextureName == string.Empty)
        {
            guiLabel = new GameObject("Label" + _sTextureName);
            guiLabel.AddComponent<HUD_Label>();
        }
        else
        {
            guiLabel = Instantiate(Resources.Load(sTexturesPath + _sTextureName)) as GameObject;

            guiLabel.AddComponent<HUD_Label>();

            float fWidth = guiLabel.guiTexture.texture.width;
            float fHeight = guiLabel.guiTexture.texture.height;

            Vector2 v2Position = ConvertPosition(_fX,_fY);  
            Vector2 v2Size = ConvertSize(fWidth,fHeight);

            switch (_TextureAnchor)
            {
            case LANROREX_Statics.GuiAnchor.MiddleCenter:
                guiLabel.guiTexture.pixelInset = new Rect( v2Position.x-v2Size.x/2,v2Position.y- v2Size.y/2,v2Size.x,v2Size.y);
                break;
            case LANROREX_Statics.GuiAnchor.MiddleRight:
                guiLabel.guiTexture.pixelInset = new Rect( v2Position.x-v2Size.x,v2Position.y- v2Size.y/2,v2Size.x,v2Size.y);
                break;
            case LANROREX_Statics.GuiAnchor.MiddleLeft:
                guiLabel.guiTexture.pixelInset = new Rect( v2Position.x,v2Position.y- v2Size.y/2,v2Size.x,v2Size.y);
                break;
            case LANROREX_Statics.GuiAnchor.LowerLeft:
                guiLabel.guiTexture.pixelInset = new Rect( v2Position.x,v2Position.y,v2Size.x,v2Size.y);
                break;
            case LANROREX_Statics.GuiAnchor.LowerCenter:
                // Unlike the button's LowerCenter, the rectangle is shifted down by 0.6 of its
                // height. With a height of 100 its bottom lies 60 pixels below the converted
                // point.
                guiLabel.guiTexture.pixelInset = new Rect( v2Position.x-v2Size.x/2,v2Position.y-v2Size.y*0.6f,v2Size.x,v2Size.y);
                break;
            default:
                break;
            }

        }


        guiLabel.transform.position = new Vector3 ( 0,0, _iZOrder);
        guiLabel.transform.localScale = new Vector3 ( 0,0,1);



        return guiLabel.transform;
        
    }

    // ratio column depend on the graphic designer graph
    private Transform CreateGuiLabelFixedSize ( string _sTextureName,  float _fX,  float _fY,  int _iZOrder, LANROREX_Statics.GuiAnchor _TextureAnchor, Statics.FunctionDelegate _callBack, float _fWidth, float _fHeight)
    {
        // The position is converted, but _fWidth and _fHeight are used directly as screen pixels,
        // without ratio or scale factor. Only three anchors are handled; any other keeps the
        // prefab's pixelInset.
        GameObject guiLabel = null;
        
        if ( _sTextureName == string.Empty)
        {
            guiLabel = new GameObject("Label" + _sTextureName);
            guiLabel.AddComponent<HUD_Label>();
        }
        else
        {
            guiLabel = Instantiate(Resources.Load(sTexturesPath + _sTextureName)) as GameObject;
            
            guiLabel.AddComponent<HUD_Label>();
            
            Vector2 v2Position = ConvertPosition(_fX,_fY);  
            
            
            switch (_TextureAnchor)
            {
            case LANROREX_Statics.GuiAnchor.MiddleCenter:
                guiLabel.guiTexture.pixelInset = new Rect( v2Position.x-_fWidth/2,v2Position.y- _fHeight/2,_fWidth,_fHeight);
                break;
            case LANROREX_Statics.GuiAnchor.MiddleRight:
                guiLabel.guiTexture.pixelInset = new Rect( v2Position.x-_fWidth,v2Position.y- _fHeight/2,_fWidth, _fHeight);
                break;
            case LANROREX_Statics.GuiAnchor.LowerLeft:
                guiLabel.guiTexture.pixelInset = new Rect( v2Position.x,v2Position.y,_fWidth, _fHeight);
                break;
            default:
                break;
            }
            
        }
        
        
        guiLabel.transform.position = new Vector3 ( 0,0, _iZOrder);
        guiLabel.transform.localScale = new Vector3 ( 0,0,1);
        
        
        
        return guiLabel.transform;
        
    }


    public HUD_Button CreateGuiButton (string _sTextureName,  float _fX,  float _fY,  int _iZOrder, LANROREX_Statics.GuiAnchor _TextureAnchor, string _sText, TextAnchor _TextAnchor, Statics.FunctionDelegate _callBack, bool _bActive = true)
    {
        // The background is built first so the text can be created at the same reference point
        // with z-order +1, drawn over it.
        Transform trsfObjectBackground = CreateGuiButtonProportionnalToTexture(_sTextureName, _fX, _fY,_iZOrder, _TextureAnchor, _callBack);

        Transform trsfText = null;

        // An empty string leaves trsfText null, giving a button with no text object.
        if ( _sText != string.Empty) // we can just configure text.
            trsfText = CreateGuiTextProportionnalToScreen(_sText, _fX, _fY, _iZOrder +1, _TextAnchor);

        HUD_Button scrptButton = trsfObjectBackground.GetComponent<HUD_Button>();
        scrptButton.trsfText = trsfText;
        scrptButton.bActive = _bActive;

        scrptButton.trsf = trsfObjectBackground;

        return scrptButton;
    }

    /// <summary>
    /// Same as the overload above, and also stores _iArgument in iArgument0 on the button.
    /// </summary>
    public HUD_Button CreateGuiButton (string _sTextureName, float _fX, float _fY, int _iZOrder, LANROREX_Statics.GuiAnchor _TextureAnchor, string _sText, TextAnchor _TextAnchor, Statics.FunctionDelegate _callBack, bool _bActive, int _iArgument)
    {
        Transform trsfObjectBackground = CreateGuiButtonProportionnalToTexture(_sTextureName, _fX, _fY, _iZOrder, _TextureAnchor, _callBack);
        
        Transform trsfText = null;
        
        if ( _sText != string.Empty) // we can just configure text.
            trsfText = CreateGuiTextProportionnalToScreen(_sText, _fX, _fY, _iZOrder +1 , _TextAnchor);


        HUD_Button scrptButton = trsfObjectBackground.GetComponent<HUD_Button>();
        scrptButton.iArgument0 = _iArgument;
        scrptButton.trsfText = trsfText;
        scrptButton.bActive = _bActive;
        
        scrptButton.trsf = trsfObjectBackground;
        
        return scrptButton;
    }

    /// <summary>
    /// Same as the previous overload, but the text can use the bigger font.
    /// </summary>
    public HUD_Button CreateGuiButton (string _sTextureName, float _fX, float _fY, int _iZOrder, LANROREX_Statics.GuiAnchor _TextureAnchor, string _sText, TextAnchor _TextAnchor, Statics.FunctionDelegate _callBack, bool _bActive, int _iArgument, bool _bBigger)
    {
        Transform trsfObjectBackground = CreateGuiButtonProportionnalToTexture(_sTextureName, _fX, _fY, _iZOrder, _TextureAnchor, _callBack);
        
        Transform trsfText = null;
        
        if ( _sText != string.Empty) // we can just configure text.
            trsfText = CreateGuiTextProportionnalToScreen(_sText, _fX, _fY, _iZOrder +1 , _TextAnchor, _bBigger);
        
        
        HUD_Button scrptButton = trsfObjectBackground.GetComponent<HUD_Button>();
        scrptButton.iArgument0 = _iArgument;
        scrptButton.trsfText = trsfText;
        scrptButton.bActive = _bActive;
        
        scrptButton.trsf = trsfObjectBackground;
        
        return scrptButton;
    }

    /// <summary>
    /// Builds a label background, which may be empty, plus optional text; the callback is only
    /// passed to the builder.
    /// </summary>
    public HUD_Label CreateGuiLabel (string _sTextureName,  float _fX,  float _fY,  int _iZOrder, LANROREX_Statics.GuiAnchor _TextureAnchor, string _sText, TextAnchor _TextAnchor, Statics.FunctionDelegate _callBack = null)
    {
        Transform trsfObjectBackground = CreateGuiLabelProportionnalToTexture(_sTextureName, _fX, _fY,_iZOrder, _TextureAnchor, _callBack);
        
        Transform trsfText = null;
        
        if ( _sText != string.Empty) // we can just configure text.
            trsfText = CreateGuiTextProportionnalToScreen(_sText, _fX, _fY, _iZOrder +1 , _TextAnchor);

        HUD_Label scrptLabels = trsfObjectBackground.GetComponent<HUD_Label>();
        scrptLabels.trsfText = trsfText;

        scrptLabels.trsf = trsfObjectBackground;

        return scrptLabels;
    }

    /// <summary>
    /// Same as the overload above, but chooses the normal or bigger font for the text.
    /// </summary>
    public HUD_Label CreateGuiLabel (string _sTextureName,  float _fX,  float _fY,  int _iZOrder, LANROREX_Statics.GuiAnchor _TextureAnchor, string _sText, TextAnchor _TextAnchor, Statics.FunctionDelegate _callBack, bool _bBigger)
    {
        Transform trsfObjectBackground = CreateGuiLabelProportionnalToTexture(_sTextureName, _fX, _fY,_iZOrder, _TextureAnchor, _callBack);
        
        Transform trsfText = null;
        
        if ( _sText != string.Empty) // we can just configure text.
            trsfText = CreateGuiTextProportionnalToScreen(_sText, _fX, _fY, _iZOrder +1 , _TextAnchor, _bBigger);
        
        HUD_Label scrptLabels = trsfObjectBackground.GetComponent<HUD_Label>();
        scrptLabels.trsfText = trsfText;
        
        scrptLabels.trsf = trsfObjectBackground;
        
        return scrptLabels;
    }

    /// <summary>
    /// Like CreateGuiLabel, but the background keeps the given pixel size; the text is still placed
    /// by converted position only.
    /// </summary>
    public HUD_Label CreateGuiLabelFixedSize (string _sTextureName, float _fX, float _fY,  int _iZOrder, LANROREX_Statics.GuiAnchor _TextureAnchor, string _sText, TextAnchor _TextAnchor, Statics.FunctionDelegate _callBack, float _fWidth, float _fHeight)
    {
        Transform trsfObjectBackground = CreateGuiLabelFixedSize(_sTextureName, _fX, _fY,_iZOrder, _TextureAnchor, _callBack,_fWidth,_fHeight);
        
        Transform trsfText = null;
        
        if ( _sText != string.Empty) // we can just configure text.
            trsfText = CreateGuiTextProportionnalToScreen(_sText, _fX, _fY, _iZOrder +1 , _TextAnchor);
        
        HUD_Label scrptLabels = trsfObjectBackground.GetComponent<HUD_Label>();
        scrptLabels.trsfText = trsfText;
        
        scrptLabels.trsf = trsfObjectBackground;
        
        return scrptLabels;
    }


    // Set text card (UnityEngine.GUIText) scaled to the screen size.
    private Transform CreateGuiTextProportionnalToScreen ( string _sText, float _fX, float _fY,  int _iZOrder, TextAnchor _Anchor)
    {
        // The text is placed through pixelOffset at the converted reference point, with the anchor
        // choosing which point of the text lands there. Its font size is not scaled by the screen
        // ratios.
        GameObject guiText = new GameObject("guiText");
        guiText.AddComponent<GUIText>();
        
        Vector2 v2Position = ConvertPosition(_fX,_fY);
        
        // Set guitext settings
        guiText.guiText.anchor = _Anchor;
        
        guiText.transform.position = new Vector3 ( 0,0, _iZOrder);
        guiText.transform.localScale = new Vector3 ( 0,0,1);
        guiText.guiText.pixelOffset = v2Position;
        guiText.guiText.font = scrptVariables.scrptAssets.GetFont();
        guiText.guiText.alignment = TextAlignment.Center;


        // "--" marks a line break
        _sText = _sText.Replace("--", "\n");
        
        guiText.guiText.text = _sText;

        return guiText.transform;
    }

    /// <summary>
    /// Same as the builder above, except that _bBigger selects GetFontBigger instead of GetFont.
    /// </summary>
    private Transform CreateGuiTextProportionnalToScreen ( string _sText, float _fX, float _fY,  int _iZOrder, TextAnchor _Anchor, bool _bBigger)
    {
        GameObject guiText = new GameObject("guiText");
        guiText.AddComponent<GUIText>();
        
        Vector2 v2Position = ConvertPosition(_fX,_fY);
        
        // Set guitext settings
        guiText.guiText.anchor = _Anchor;
        
        guiText.transform.position = new Vector3 ( 0,0, _iZOrder);
        guiText.transform.localScale = new Vector3 ( 0,0,1);
        guiText.guiText.pixelOffset = v2Position;

        if ( !_bBigger )
            guiText.guiText.font = scrptVariables.scrptAssets.GetFont();
        else
            guiText.guiText.font = scrptVariables.scrptAssets.GetFontBigger();

        guiText.guiText.alignment = TextAlignment.Center;
        
        
        // "--" marks a line break
        _sText = _sText.Replace("--", "\n");
        
        guiText.guiText.text = _sText;
        
        return guiText.transform;
    }

    /// <summary>
    /// Creates a free-standing text at exactly the given z-order, with no background and no +1
    /// offset.
    /// </summary>
    public Transform CreateText (string _sText, float _fX, float _fY, int _iZOrder, TextAnchor _Anchor)
    {
        return CreateGuiTextProportionnalToScreen(_sText, _fX, _fY, _iZOrder, _Anchor);
    }

    public Transform CreateText ( string _sText, float _fX, float _fY, int _iZOrder, TextAnchor _Anchor, bool _bBigger)
    {
        return CreateGuiTextProportionnalToScreen(_sText, _fX, _fY, _iZOrder, _Anchor, _bBigger);
    }
}
