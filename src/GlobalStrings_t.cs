/// <summary>
/// Enumeration containing just NONE at value zero, with no further members.
/// </summary>
public enum GlobalStrings_t {

	NONE = 0,
}
