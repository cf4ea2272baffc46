/// <summary>
/// Frame-rate bands numbered zero to five, from under 24 to over 60.
/// </summary>
public enum eFPSRate
{
	eLessThan24	,
	e24_30		,
	e30_40		,
	e40_50		,
	e50_60		,
	eMoreThan60	,
}
