// A stand-in for EZ GUI: the pointer record handed to controls and listeners.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public int id;
	public Camera camera;
	public Ray ray;
	public RaycastHit hitInfo;
	public Vector3 devicePos;
	public Vector3 origPos;
	public Vector3 inputDelta;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IUIContainer { }

public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
	bool controlIsEnabled { get; set; }
	bool DetargetOnDisable { get; set; }
	IUIContainer Container { get; set; }
	bool RequestContainership(IUIContainer cont);
	bool GotFocus();
	void OnInput(POINTER_INFO ptr);
	void SetInputDelegate(EZInputDelegate del);
	void AddInputDelegate(EZInputDelegate del);
	void RemoveInputDelegate(EZInputDelegate del);
	void SetValueChangedDelegate(EZValueChangedDelegate del);
	void AddValueChangedDelegate(EZValueChangedDelegate del);
	void RemoveValueChangedDelegate(EZValueChangedDelegate del);
}
