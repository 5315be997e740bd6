/*
 * Picks production or development Parse credentials from the inspector flag, then hands off to the
 * base initializer.
 */
using UnityEngine;


using Parse;

public class ZFParseInitializeBehaviour : ParseInitializeBehaviour
{
	[SerializeField]
	public bool isProduction;
	[SerializeField]
	public string prodApplicationID;
	[SerializeField]
	public string prodDotnetKey;
	
	[SerializeField]
	public string devApplicationID;
	[SerializeField]
	public string devDotnetKey;
	
	public override void Awake()
	{
		if(isProduction)
		{
			applicationID = prodApplicationID;
			dotnetKey = prodDotnetKey;
		}
		else
		{
			applicationID = devApplicationID;
			dotnetKey = devDotnetKey;
		}
		
		// The base Awake runs only after both fields are set, so it uses the chosen ID and key.
		base.Awake();
		
		Debug.Log("Initialize Parse : " + ((isProduction) ? "PRODUCTION" : "TEST"));
	}
}
