// Stand-in for the Amplitude analytics SDK: no service is reached; each call is written to the log.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class Amplitude
{
	private static Amplitude instance;

	public static Amplitude Instance
	{
		get { return instance ?? (instance = new Amplitude()); }
	}

	public void logEvent(string evt, IDictionary<string, object> properties)
	{
		Debug.Log("Amplitude event " + evt + " " + JsonConvert.SerializeObject(properties));
	}

	public void setUserProperty(string property, object value)
	{
		Debug.Log("Amplitude user property " + property + " = " + value);
	}
}
