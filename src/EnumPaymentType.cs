/// <summary>
/// Payment types; the int value is queried as paymentTypeID in CommonService.
/// </summary>
public enum EnumPaymentType
{
	Default = 1,
	Event = 2,
	OnShot = 3
}
