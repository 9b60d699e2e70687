/*
 * Picks fonts for the screen size in Awake. HardwareDetection sorts the screen into a mobile type
 * and a width bucket, and SetupAssets then loads the font named for that bucket plus a larger one.
 */
using UnityEngine;

public class LANROREX_Assets : MonoBehaviour 
{
	public	Transform	trsf123Go;
	public	Transform	trsf123Stop;
	
	//Mobile type : 0 = Low, 1 = Medium, 2 = High
	private int iMobileType;
	
	private Font ftFont;
	
	private string sScreenWidthType;
	
	private string sScreenWidthTypeBigger;
	
	private Font ftFontBigger;
	
	void Awake()
	{
		HardwareDetection();
		SetupAssets();
	}
	
	
	//--------------------------- GETTERS ---------------------------//
	
	public int GetMobileType()
	{
		return iMobileType;
	}
	
	public Font GetFont()
	{
		return ftFont;
	}
	
	public Font GetFontBigger()
	{
		return ftFontBigger;
	}
	
	void Update()
	{
	}

	//--------------------------- METHODS ---------------------------//
	
	private void HardwareDetection()
	{
		
		//Detection Hardware
		int iWidth = Screen.width;
		int iHeight = Screen.height;
		int iPixelNumber = iWidth*iHeight;
		
		// Graded by pixel count: 480x320 (153600) is type 0, 800x480 (384000) is type 1, and
		// anything larger is type 2.
		if ( iPixelNumber <= 153600)
		{	
			iMobileType = 0;
		}
		else if(iPixelNumber <= 384000)
		{
			iMobileType = 1;
		}
		else
		{
			iMobileType = 2;
		}
		
		// Each width bucket names a normal font and a bigger one; for example, a width of 800
		// gives Normal and ExtraLarge.
		if ( iWidth <= 480)
		{
			sScreenWidthType = "Small";
			sScreenWidthTypeBigger = "Normal";
		}
		else if(iWidth <= 854)
		{
			sScreenWidthType = "Normal";
			sScreenWidthTypeBigger = "ExtraLarge";
		}
		else if ( iWidth <= 1024)
		{
			sScreenWidthType =  "Large";
			sScreenWidthTypeBigger = "ExtraLargeBigger";
		}
		else
		{
			sScreenWidthType = "ExtraLarge";
			sScreenWidthTypeBigger = "ExtraLargeBiggest";
		}
	}
	
	private void SetupAssets()
	{
		ftFont = LoadFont(sScreenWidthType);
		ftFontBigger = LoadFont(sScreenWidthTypeBigger);
	}
	
	private Font LoadFont(string _sFontName)
	{
		// Loads Resources/Fonts/FONT_ plus the name and returns an instantiated copy.
		return(Font)Instantiate(Resources.Load("Fonts/FONT_" + _sFontName));
	}
	
}
