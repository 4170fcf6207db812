/// <summary>
/// Zoom commands: NONE is zero, then Enable, Disable and Reset as one to three.
/// </summary>
public enum ZoomState {

	NONE = 0, Enable, Disable, Reset
}
