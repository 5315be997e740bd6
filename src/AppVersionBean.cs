/*
 * Holds an app version as both integer and string plus a required-update value, with ToString for
 * logging.
 */
using UnityEngine;

public class AppVersionBean
{
	public int appVersionInteger;
	public int requiredUpdate;
	public string appVersion;

	public override string ToString ()
	{
		return string.Format ("[AppVersionBean] appVersionInteger : {0}, requiredUpdate : {1}, appVersion : {2}",
			this.appVersionInteger, this.requiredUpdate, this.appVersion);
	}
}
