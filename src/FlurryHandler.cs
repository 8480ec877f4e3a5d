/*
 * Starts a Flurry Android session with m_apiKeyAndroid when enabled and ends it when disabled;
 * persisting across scenes keeps scene changes from ending it.
 */
using UnityEngine;

public class FlurryHandler : MonoBehaviour {

    public string m_apiKeyIOS;
    public string m_apiKeyAndroid;
    public string m_apiKeyAmazon;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
	void OnEnable () {
        Debug.Log ("Starting Flurry");
    
             FlurryAndroid.onStartSession(m_apiKeyAndroid, false, false);
       
	}
	void OnDisable () {
        FlurryAndroid.onEndSession();
    }
}
