using UnityEngine;


public class SRC_GoToWebsiteLink : MonoBehaviour 
{
    /// <summary>
    /// The web page opened on click
    /// </summary>
	public string url;
	
	void OnClick(){
		Application.OpenURL(url);
	}
}
