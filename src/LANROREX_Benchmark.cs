/*
 * Chooses a graphics quality level at start-up and saves it in PlayerPrefs under Quality. On
 * iPhone, or when no level is saved, Update drives a delegate state machine (EnterLoading,
 * Loading, EnterBenchmark, Benchmark) that measures frame rate. It raises the level one step at a
 * time while the rate stays above 28.8 FPS, steps back once it drops, and finishes in
 * EndBenchmark. Otherwise the saved level is replayed through PreDefinedBenchmark. IncreaseQuality
 * applies or undoes each level's effect, and culling changes also update iDetectionDistance in
 * LANROREX_Variables.
 */
using UnityEngine;

public class LANROREX_Benchmark : MonoBehaviour
{
	public	GameObject		goFaderToInstantiate;
	public	Transform		trsfBenchmarkObjs;
	public	Transform[]		trsfHighObjs;
	public	Transform[]		trsfMediumObjs;

	public  float[] tLayersCullDistancesLow;
  	private float[] tCurLayersCullDistances;
	
	private int iCurLayerDistance;
	
	public	LANROREX_Variables scrptVariables;
	
	//Delay between each test
	private float fUpdateInterval;
	
	private GameObject	goFader;
	
	//Values used to compute the FPS
	private float	fAccum;
	private int	iFrames;
	private float	fTimeleft;
	private float	fFPS;
	
	
	//number of quality used to Benchmark 
	private int iQuality;
	private int iScreenType;
	
	//States used to differiante the different tests
	private delegate void FState();
	private FState StateMethod;
	
	//Delay before we start for first loading
	private float fTimerLoading;
	
	private float fTimerGeneral;
	
	private bool bMaxQualityReached;
	
	private AiCamera	scrptCamera;
	
	private	int iStateHud;
	private	float fTimerHudRefresh;
	
	void Awake() 
	{
		bMaxQualityReached = false;
		
		fTimerGeneral = 0f;
		
		fTimerLoading = 1f;
		
		fUpdateInterval = 2f;
		
		fTimerHudRefresh = 0.5f;
		iStateHud = 0;
		
		fTimeleft = 0f;
		iFrames = 0;
		fAccum = 0f;
		
		fTimeleft = fUpdateInterval;
		
		// Culling starts at 30, and tLayersCullDistancesLow gives the per-layer base values that
		// IncreaseCullingDistance shifts. The detection distance is stored squared, so 30 gives
		// 900.
		iCurLayerDistance = 30;
		camera.layerCullDistances = tLayersCullDistancesLow;
		
		
		iScreenType = scrptVariables.scrptAssets.GetMobileType();
		
		StateMethod = new FState(EnterLoading);
		
		
		tCurLayersCullDistances = new float[32];
		scrptVariables.iDetectionDistance = iCurLayerDistance * iCurLayerDistance;
		// Copies 32 entries, one per Unity layer, so tLayersCullDistancesLow needs at least 32
		// values.
		for ( int i = 0 ; i < 32 ; i++)
		{
			tCurLayersCullDistances[i] =  tLayersCullDistancesLow[i];
		}
		
		//DEBUG : 
		if ( Application.platform == RuntimePlatform.OSXEditor)
		{
			fTimerLoading = 0.2f;
			fUpdateInterval = 0.2f;
		}
	}
	
	void Start()
	{
		iQuality = PlayerPrefs.GetInt("Quality", -1);
		
		if ( Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iPhone the level is only raised to at least 1; no saved level is replayed and the
			// benchmark states run from it.
			if ( iQuality < 1) iQuality = 1;
		}
		else if (iQuality > 0)
		{
			PreDefinedBenchmark(iQuality);
		}
		else
		{
			iQuality = 1;
			
			goFader = Instantiate(goFaderToInstantiate) as GameObject;
			goFader.GetComponent<CameraFade>().FadeOut(0f, 1f);
			goFader.GetComponent<CameraFade>().Stay(true);
		}
	}
	
	void PreDefinedBenchmark(int _iQuality)
	{
		// Applies every level from 1 up to the saved one in order, so each culling step builds on
		// the previous one.
		for ( int i = 1 ; i <= _iQuality ; i++)
		{
			IncreaseQuality(1, i, true);
		}
		
		PlayerPrefs.SetInt("Quality", _iQuality);
		
		if ( trsfBenchmarkObjs != null)
		{
		}
		
		EndBenchmark();
		Destroy(gameObject.GetComponent<LANROREX_Benchmark>());
	}
	
	void Update() 
	{	
		StateMethod();
	}
		
	
	//--------------------------- BENCHAMRK STATES  ---------------------------//
	private void EnterLoading()
	{	
		StateMethod = new FState(Loading);
	}
	
	private void Loading()
	{
		//Wait init
		fTimerLoading -= Time.deltaTime;
		if( fTimerLoading <= 0f)
		{
			StateMethod = new FState(EnterBenchmark);
		}
	}
	
	private void EnterBenchmark()
	{
		StateMethod = new FState(Benchmark);
	}
	
	private void Benchmark()
	{
		fTimerHudRefresh -= Time.deltaTime;
		if ( fTimerHudRefresh < 0f)
		{
			fTimerHudRefresh = 0.5f;
			scrptVariables.scrptMenuHome.UpdateLoadingHud(iStateHud);
			
			iStateHud++;
			if ( iStateHud > 3) iStateHud = 0;
		}
		
		fTimeleft -= Time.deltaTime;
		
		// Only the second half of each interval is sampled; with a 2 s interval, frames count from
		// 1 s left down to 0.
		if ( fTimeleft < fUpdateInterval / 2f)
		{
	      fAccum += Time.timeScale/Time.smoothDeltaTime;
	      ++iFrames;
			
			fTimerGeneral += Time.deltaTime;
			
			if( fTimeleft <= 0f)
			{
				ComputeFPS();
				
				// Above 28.8 FPS the next level is switched on. Once a drop or level 7 has set
				// bMaxQualityReached, the next good interval ends the benchmark.
				if ( fFPS > 28.8f)
				{
					//We already reach the maximum of quality, so stop
					if ( bMaxQualityReached == true)
					{
						EndBenchmark();
					}
					else
					{
						iQuality++;
						IncreaseQuality(iScreenType, iQuality, true);
					}
				}
				else
				{
					// On a drop the current level is undone and iQuality steps back. For example,
					// at level 4 below 28.8 FPS the high objects are turned off and iQuality
					// becomes 3; the next interval above 28.8 then ends with 3 saved. At level 1
					// it ends directly.
					bMaxQualityReached = true;
					
					//Can't be worse
					if ( iQuality == 1)
					{
						EndBenchmark();
					}
					else
					{
						IncreaseQuality(iScreenType, iQuality, false);
						iQuality--;
					}
				}	
			}		
		}	
	}
	
	private void EndBenchmark()
	{
		// Saves the level, removes the benchmark objects and this component, releases the fader
		// and tells the menu. The caustic object is destroyed if the chosen level left it
		// inactive.
		PlayerPrefs.SetInt("Quality", iQuality);
		
		if ( trsfBenchmarkObjs != null)
		{
			Destroy(trsfBenchmarkObjs.gameObject);
		}
		
		Destroy(gameObject.GetComponent<LANROREX_Benchmark>());
		
		if ( goFader != null)
		{
			goFader.GetComponent<CameraFade>().Stay(false);
		}
		
		if ( scrptVariables.scrptMenuHome != null)
		{
			scrptVariables.scrptMenuHome.BenchmarkEnded();
		}
		
		//If caustic not used, destroy it
		if (scrptVariables.trsfCaustic.gameObject.active == false)
		{
			Destroy(scrptVariables.trsfCaustic.gameObject);
		}
		
		RenderSettings.ambientLight = new Color(0.57f, 0.57f, 0.57f, 1.0f);
	}
	
	private void EnterIdle()
	{
		StateMethod = new FState(Idle);
	}
	
	private void Idle()
	{}
	
	//--------------------------- BENCHMARK Methods ---------------------------//
	
	//Increase distance relatively (not in absolu)
	private void IncreaseCullingDistance(int _iDistance)
	{
		// Shifts every layer by the change from the previous distance, keeping their relative
		// spread; going from 30 to 55 adds 25 to each.
		int iTmp = _iDistance - iCurLayerDistance ;
		iCurLayerDistance = _iDistance;
		
		//For each layer
		for ( int i = 0 ; i < 32 ; i++)
		{
			tCurLayersCullDistances[i] += iTmp;
		}
		
		// The published detection distance is squared, so 55 gives 3025.
		scrptVariables.iDetectionDistance = iCurLayerDistance * iCurLayerDistance;
		camera.layerCullDistances =  tCurLayersCullDistances;
	}
	
	private void SetCullingDistance(int _iDistance)
	{
		camera.far = (float)_iDistance;
		
		// The far clip is set to the distance, and fog runs from 10 to 5 short of it; 55 gives fog
		// ending at 50.
		RenderSettings.fogStartDistance = 10f;
		RenderSettings.fogEndDistance = (float)_iDistance - 5;
		
		IncreaseCullingDistance(_iDistance);
	}
	
	private void IncreaseQuality(int _iMobileType, int _iQuality, bool _b)
	{
		// With _b true a level's feature is turned on. With false it goes back to the previous
		// level's state; for example, level 3 off restores distance 65 from level 2.
		switch(_iQuality)
		{
			//Bloom
			case 7:					
				if ( _b == true)
				{
					//Activate bloom
					GetComponent<BloomAndLensFlares>().enabled = true;
				}
				else
				{
					//Desactivate bloom
					GetComponent<BloomAndLensFlares>().enabled = false;
				}
				// Level 7 is the top, so reaching or undoing it marks the maximum as reached.
				bMaxQualityReached = true;
				break;
			
			//Culling distance
			case 6:					
				if ( _b == true)
				{
					SetCullingDistance(80);
				}
				else
				{
					SetCullingDistance(75);
				}
				break;
			
			//Ambiant caustic
			case 5:					
				scrptVariables.trsfCaustic.gameObject.active = _b;
				break;
				
			//Defines high obj and medium obj
			case 4:					
				ActivateObjsClass(0, _b);
				// The high and medium object sets are always switched opposite to each other.
				ActivateObjsClass(1, !_b);
				break;
				
			//Culling distance
			case 3:					
				if ( _b == true)
				{
					SetCullingDistance(75);
				}
				else
				{
					SetCullingDistance(65);
				}
				break;
			
			//Culling distance
			case 2:					
				if ( _b == true)
				{
					SetCullingDistance(65);
				}
				else
				{
					SetCullingDistance(55);
				}
				break;
			
			//Culling distance
			case 1:					
				SetCullingDistance(55);
				break;
		}
	}
	
	private void DecreaseQuality(int _iMobileType, int _iQuality)
	{	
		// Only screen types 2 and 0 have steps here; other types change nothing.
		if (iScreenType == 2)
		{
			//HIGH and BEST
			switch(_iQuality)
			{			
				//Bloom
				case 9:					
					Destroy(GetComponent<BloomAndLensFlares>());
					break;
					
				//Ambiant caustic
				case 8:					
					Destroy(scrptVariables.trsfCaustic.gameObject);
					break;
					
				//Defines high obj and medium obj
				case 7:					
					ActivateObjsClass(0, false);
					ActivateObjsClass(1, true);
					break;
				
				//Culling distance
				case 6:					
					camera.far = 30f;
					RenderSettings.fogEndDistance = 25;
					break;
			}
		}
		else if (iScreenType == 0)
		{
			switch(_iQuality)
			{			
				//Ambiant caustic
				case 9:					
					Destroy(scrptVariables.trsfCaustic.gameObject);
					break;
					
				//Defines high obj and medium obj
				case 8:					
					ActivateObjsClass(0, false);
					ActivateObjsClass(1, true);
					break;
				
				//Culling distance
				case 7:					
					camera.far = 30f;
					RenderSettings.fogEndDistance = 25;
					break;
				
				//Culling distance
				case 6:					
					camera.far = 25f;
					RenderSettings.fogEndDistance = 20;
					break;
			}
		}
	}
	
	private void ActivateObjsClass(int _iTypes, bool _b)
	{
		Transform[] tObjects = null;
		// 0 selects the high set and 1 the medium set; any other value does nothing.
		switch (_iTypes)
		{
			case 0:
				tObjects = trsfHighObjs;
				break;
			case 1:
				tObjects = trsfMediumObjs;
				break;
		}
		
		if ( tObjects != null)
		{
			foreach(Transform trsf in tObjects)
			{
				trsf.gameObject.SetActiveRecursively(_b);
			}
		}
	}
	
	//Update the value for FPS
	private void ComputeFPS()
	{
		// Mean of the sampled rates. iFrames is at least 1 here because a sample is always added
		// before the interval reaches 0.
		fFPS = fAccum / iFrames;
		// Restarts the interval and clears the sums for the next measurement.
		fTimeleft = fUpdateInterval;
		
        fAccum = 0.0f;
        iFrames = 0;
	}
		
}
