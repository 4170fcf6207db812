/// <summary>
/// Enumeration whose only member, NONE, is zero; no other items defined.
/// </summary>
public enum Dressup_Items_t {

	NONE = 0,
}
