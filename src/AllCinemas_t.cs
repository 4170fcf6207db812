/// <summary>
/// Enumeration with a single member, NONE, whose value is zero.
/// </summary>
public enum AllCinemas_t
{
	NONE = 0,
}
