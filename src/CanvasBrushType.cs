/// <summary>
/// Enumeration holding one member, Square, which takes the default value zero.
/// </summary>
public enum CanvasBrushType {
	Square
}
