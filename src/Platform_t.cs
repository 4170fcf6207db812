/// <summary>
/// Store and device editions: NONE first at zero, then free and full pairs.
/// </summary>
public enum Platform_t {

	NONE, Google_Free, Google_Full, Amazon_Free, Amazon_Full, Nook_Free, Nook_Full, iPhone_Free, iPhone_Full, iPad_Free, iPad_Full, 

}
