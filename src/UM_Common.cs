/*
 * Declares four int-backed enums with explicit values: camera capture size, in-app product kind, a
 * yes/no flag where Yes is 0, and license check results and errors.
 */
using UnityEngine;
using SA.Common.Pattern.Template;

public enum AN_CameraCaptureType : int  {
	Thumbnail = 0,
	FullSizePhoto = 1
}

public enum AN_InAppType : int  {
	Consumable = 0,
	NonConsumable = 1,
	Subscription  = 2
}

public enum AN_Bool : int  {
	Yes = 0,
	No  = 1
}

public enum AN_LicenseRequestResult : int  {
	RESULT_LICENSED = 0, 
	RESULT_RETRY = 1, 
	RESULT_NOT_LICENSED = 2, 
	ERROR_CHECK_IN_PROGRESS = 3, 
	ERROR_INVALID_PACKAGE_NAME = 4, 
	ERROR_INVALID_PUBLIC_KEY = 5, 
	ERROR_MISSING_PERMISSION = 6, 
	ERROR_NON_MATCHING_UID = 7, 
	ERROR_NOT_MARKET_MANAGED = 8, 
	ERROR_UNKNOWN = 9
}
