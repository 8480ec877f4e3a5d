/*
 * Stops the player's footsteps when a collider named base enters the trigger, and restarts them
 * through a coroutine when it leaves.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_triggerObj : MonoBehaviour {
	
	public GameObject[] Tutorial_obj;
	
	
	CookeryBook m_CookeryBook;
	public float MsgTime = 0.001f;

	void OnTriggerEnter(Collider other)
	{
	

		if(other.name == "base")
		{
			Debug.Log("TRIGGERED ENTER: "+ gameObject.name);
			
			m_CookeryBook = CookeryLibrary.Instance.GetBook("Player");
			m_CookeryBook.ExecuteRecipe(Recipe.ERecipeName.ePlayerStopFootStep);
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.name == "base")
		{
			StartCoroutine ("ExitTrigger");
		}
	}
	
	IEnumerator ExitTrigger()
	{
		// A zero wait still yields, so the recipe runs on a later frame, not inside the exit
		// callback.
		yield return new WaitForSeconds(0.0f);
	
		Debug.Log("TRIGGERED EXIT: "+ gameObject.name);
		
		// The book is fetched only on entry, so it is null here if no entry came first.
		m_CookeryBook.ExecuteRecipe(Recipe.ERecipeName.ePlayerPlayFootStep);
	}
	
}
