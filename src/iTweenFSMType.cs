/// <summary>
/// Eight tween kinds, from all through look, valued zero to seven by order.
/// </summary>
public enum iTweenFSMType {
	all,
	move,
	rotate,
	scale,
	shake,
	position,
	value,
	look,
}
