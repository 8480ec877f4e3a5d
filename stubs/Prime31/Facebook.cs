// Stands in for Prime31's Facebook graph client: graph requests answered from the signed-in account on a later frame.
using System;
using Prime31;

namespace Prime31
{
	public enum HTTPVerb
	{
		GET
	}
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public string accessToken
	{
		get { return FacebookSession.AccessToken; }
	}

	public void graphRequest(string graphPath, Action<string, object> completionHandler)
	{
		graphRequest(graphPath, HTTPVerb.GET, completionHandler);
	}

	public void graphRequest(string graphPath, HTTPVerb httpMethod, Action<string, object> completionHandler)
	{
		PluginCallbackRunner.Later(() =>
		{
			string error;
			object result = FacebookSession.Answer(graphPath, out error);
			completionHandler(error, result);
		});
	}
}
