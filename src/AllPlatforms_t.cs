/// <summary>
/// Device enumeration where NONE is zero and four later members count from one.
/// </summary>
public enum AllPlatforms_t
{
	NONE = 0,
	iPhone3g,
	iPhone4,
	iPad,
	ipad3,
}
