/// <summary>
/// Two loop modes, Repeat and PingPong, valued zero and one by order.
/// </summary>
public enum AnimLoopType {
	Repeat,
	PingPong,		
}
