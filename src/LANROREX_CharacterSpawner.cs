/*
 * Instantiates the selected player character at trsfSpawnPosition during Awake and registers its
 * AiPlayer with LANROREX_Variables.
 */
using UnityEngine;

public class LANROREX_CharacterSpawner : MonoBehaviour
{
	public LANROREX_Variables scrptVariables;
	
	public GameObject[] goCharactersToInstantiate;
	private GameObject goCurCharacter;
	private AiPlayer scrptCurCharacter;
	public Transform trsfSpawnPosition;
	private int	iCurCharacter;
	
	void Awake()
	{
		GameObject goSavedVariablesTmp = GameObject.FindGameObjectWithTag("SavedVariables");
		
		iCurCharacter = 0;
		// Without an object tagged SavedVariables, index 0 is used; otherwise the saved index
		// picks from goCharactersToInstantiate.
		if ( goSavedVariablesTmp != null)
		{
			iCurCharacter = goSavedVariablesTmp.GetComponent<LANROREX_SavedVariables>().tCurstructCharacters.iIndice;
		}
		
		goCurCharacter = Instantiate(goCharactersToInstantiate[iCurCharacter]) as GameObject;
		goCurCharacter.transform.position = trsfSpawnPosition.position;
		goCurCharacter.transform.rotation = trsfSpawnPosition.rotation;
		
		scrptCurCharacter = goCurCharacter.GetComponent<AiPlayer>();
		
		scrptCurCharacter.scrptVariables = scrptVariables;
		scrptVariables.SetScprtPlayer(scrptCurCharacter);
	}
	
	void Update()
	{
	}
}
