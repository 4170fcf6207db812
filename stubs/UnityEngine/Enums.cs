// Stand-in for the UnityEngine enums the game calls.
namespace UnityEngine
{
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WiiPlayer, WindowsEditor, IPhonePlayer, XBOX360, PS3, Android, NaCl, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum SystemLanguage { English, French, German, Italian, Japanese, Spanish }
}
