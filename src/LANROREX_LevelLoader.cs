using UnityEngine;
using System.Collections;


// this scripts just loading the level to load by PlayerPref
public class LANROREX_LevelLoader : MonoBehaviour {

    private float fTimerLoad;

	// Use this for initialization
	void Start () {

        Time.timeScale = 1.0f;
        StartCoroutine( "DelayLoad");
	}

    IEnumerator DelayLoad ()
    {
        yield return new WaitForSeconds(1.0f);

        Application.LoadLevelAsync(PlayerPrefs.GetString("LevelToLoad"));
        
    }

    // Update is called once per frame
    void Update () {

    }
}
