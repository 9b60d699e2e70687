using System.Linq;
using UnityEngine;

public class AiCameraPreLoad : MonoBehaviour
{
	public Transform 	trsfCameraToActivate;
	public float		fTimerStay;
	
	public GameObject 	goFaderToInstantiate;
	private GameObject  goBlackScreen;
	
	private void Awake ()
	{
		goBlackScreen = new GameObject();
		goBlackScreen.AddComponent<GUITexture>();
		//load the texture from the Resources directory
		//the texture must exist there !
		goBlackScreen.guiTexture.texture = Instantiate(Resources.Load("TexturesHud/fader")) as Texture;
		
		//set the transform position to be in front of the camera
		//so it can be seen
		goBlackScreen.transform.position = new Vector3(0, 0, 100);
		//set scale to 0 in order to avoid the texture to show up in the game views corner
		goBlackScreen.transform.localScale = new Vector3( 0 ,0,1);
		goBlackScreen.guiTexture.pixelInset = new Rect(0,0,Screen.width,Screen.height);

		//now launch the fading out process
		GameObject goFader = Instantiate(goFaderToInstantiate) as GameObject;
	    goFader.GetComponent<CameraFade>().FadeOut(2.0f ,1.0f);
	}
	
	private void Update ()
	{
		fTimerStay -= Time.deltaTime ;
		if (  fTimerStay < 0.0f)
		{
			trsfCameraToActivate.gameObject.SetActiveRecursively ( true );
			Destroy ( goBlackScreen );
			Destroy ( gameObject );
		}
	}
	
}
