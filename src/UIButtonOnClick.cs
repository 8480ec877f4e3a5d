using UnityEngine;

public class UIButtonOnClick : MonoBehaviour
{
	public EUIButtonFunctions function;
	public string parameter;
	
	/// <summary>
	/// Every configured button goes through the shared manager, which also plays the click sound.
	/// </summary>
	public void OnClick()
	{
		// Send the Function to the Manager
		UIButtonManager.Instance.OnClick( function, parameter );
   	}
}
