/*
 * Switches the visible menu character: hides the one at iCurCharacter (initially 0), activates the
 * chosen one and calls its Show.
 */
using UnityEngine;

public class LANROREX_CharacterShower : MonoBehaviour
{
	public GameObject[] goCharacters;
	private int iCurCharacter;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public void ShowCharacter(int _iCharacter)
	{
		goCharacters[iCurCharacter].SetActiveRecursively(false);
		goCharacters[_iCharacter].SetActiveRecursively(true);
		
		goCharacters[_iCharacter].GetComponent<AiMenuCharacterAnim>().Show();
		
		iCurCharacter = _iCharacter;
	}
}
