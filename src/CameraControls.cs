/*
 * Pans and pinch-zooms an orthographic camera. Pointer events reach MouseTouchListener from
 * UIManager before the UI, and the mouse wheel is read in Update. Up to two pointer ids are
 * tracked: one finger pans, and two fingers pan and zoom. A two-finger release with little zoom
 * movement toggles the magnifying glass. Update moves the camera by the velocity the listener
 * sets, keeps it inside ClampCamPosition's bounds, and lets a release fling decay.
 * ResetOrthographicSize fits the view to the background and makes that size CamMaxOrtho, which the
 * bounds depend on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraControls : MonoBehaviour 
{
	private Vector3 origCamPos;
	private float origCamOrtho;
	/// <summary>
	/// Pointer ids of tracked fingers; only the first numTracking slots are valid, and slot 0
	/// always holds the finger still down after a release.
	/// </summary>
	private int[] idTracking = new int[2];
	private Vector3[] currPosTracking = new Vector3[2];
	private int numTracking=0;
	
	/// <summary>
	/// Screen-space finger centre from the previous press or drag step, so each drag moves the
	/// camera only by the change since then.
	/// </summary>
	private Vector3 origFingerCenter;
	private float origFingerDist;
	
	public float CamMinOrtho = 200f;
	public float CamMaxOrtho = 341.5f;
	public bool byWidth = true;
	
	public bool cameraFades = false;
	public float cameraFadesTime = 0f;
	
	private Vector3 DefaultCameraPosition;
	private float DefaultCameraOrtho;
	private float CamMinXPos;
	private float CamMaxXPos;
	private float CamMinYPos;
	private float CamMaxYPos;
	
	public float m_smoothTime = 0.2f;
	private float m_trackingTime = 0f;
	/// <summary>
	/// Up to four most recent finger centres, sampled each frame while one finger is down; a
	/// release fling is computed from them.
	/// </summary>
	private List<Vector3> m_tracking = new List<Vector3>();
	private float m_friction = 3.5f;	// A standard on how fast the camera will decelerate
	private Vector3 m_velocity = Vector3.zero;
	private Vector3 m_newVelocity = Vector3.zero;
	
	public bool bDisabled=false;
	
	/// <summary>
	/// Background size in world units, or the screen size in pixels when no background exists.
	/// </summary>
	public Vector2 playSize = new Vector2(0f,0f);
	
	/// <summary>
	/// Lower-edge Y padding, blended between these two values by zoom in ClampCamPosition.
	/// </summary>
	private float cameraPaddingYMinZoomOut = 70f;
	private float cameraPaddingYMinZoomIn = 92f;
	
	private float cameraPaddingYMax = 0f;
	
	/// <summary>
	/// True while two fingers are tracked; copied to UIManager.blockInput after every event.
	/// </summary>
	public bool m_cameraActionPending = false;
	
	public bool m_magnifyingGlassEnabled = true;
	/// <summary>
	/// Sum of absolute zoom changes during a pinch, reset on every release.
	/// </summary>
	private float m_displacementMagnitude = 0f;
	
	void Start() 
	{
		// Captured before ResetOrthographicSize changes the size, so Reset can restore the scene's
		// own view.
		DefaultCameraOrtho = camera.orthographicSize;
		DefaultCameraPosition = camera.transform.localPosition;
		// The listener's return value tells UIManager whether the event is blocked.
		UIManager.instance.SetMouseTouchPreUIListener(1, new UIManager.PointerInfoBlockingDelegate(MouseTouchListener));
		
		if (GameSave.GetChapterInt("camera_disabled", 0) == 1) 
		{
			bDisabled = true;
		}

		// Matches the four-sample window kept in Update.
		m_tracking.Capacity = 4;
		ResetOrthographicSize();
	}
	
	public void Enable()
	{
		bDisabled = false;
		GameSave.SetChapterInt("camera_disabled", 0);
		ResetOrthographicSize();
		// Re-clamped because ResetOrthographicSize may have changed the size the bounds depend on.
		camera.transform.position = ClampCamPosition(camera.transform.position);
		
		// Hide the Magnifying Glass
		InventoryController.instance.MagnifyingGlass.Hide(true, true);
	}
	
	public void Reset()
	{
		camera.orthographicSize = DefaultCameraOrtho;
		camera.transform.localPosition = DefaultCameraPosition;
		numTracking = 0;
		// When a background exists, this overrides the restored DefaultCameraOrtho with the fit
		// size.
		ResetOrthographicSize();
		camera.transform.position = ClampCamPosition(camera.transform.position);
		
		// Hide the Magnifying Glass
		InventoryController.instance.MagnifyingGlass.Hide(true, true);
	}
	
	public void DisableWithoutReset()
	{
		bDisabled = true;
		GameSave.SetChapterInt("camera_disabled", 1);
	}
	
	public bool IsEnabled()
	{
		return !bDisabled;
	}
	
	public void Disable()
	{
		// Reset runs before the flag is set; DisableWithoutReset keeps the current view instead.
		Reset();
		GameSave.SetChapterInt("camera_disabled", 1);
		bDisabled = true;
	}
	
	public void ClearTracking()
	{
		idTracking[0] = 0;
		idTracking[1] = 0;
		numTracking = 0;
		m_tracking.Clear();
	}
	
	protected bool MouseTouchListener(POINTER_INFO ptr)
	{
		if (bDisabled)
		{
			return false;
		}
		
		bool blockInput = false;
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			// First check for buttons before taking control of the camera
			RaycastHit[] hits = Physics.RaycastAll(ptr.ray.origin, ptr.ray.direction.normalized, 500f);

			for(int i=0; i<hits.Length; i++)
			{
				// A drag hotspot or menu button under the press keeps the event, and no finger is
				// tracked for it.
				HotSpot h = hits[i].collider.gameObject.GetComponent<HotSpot>();
				if(h != null && h.Type==POINTER_INFO.INPUT_EVENT.DRAG)
				{
					return false;
				}
					
				MenuButton m = hits[i].collider.gameObject.GetComponent<MenuButton>();
				if(m != null)
				{
					return false;
				}
			}
			
			// A press reusing a tracked id means a release was missed, so all tracking is cleared
			// before the finger is counted again. With one finger down, slot 1 still holds a lifted
			// finger's id and is not checked; with none down, clearing only drops old fling samples.
			for(int i=0; i<(numTracking==0 ? idTracking.Length : numTracking); i++)
			{
				if(ptr.id==idTracking[i])
				{
					ClearTracking();
				}
			}
			
			
			// A third finger is ignored.
			if(numTracking<2)
			{
				// Pan and zoom baselines restart from the current view on each press.
				origCamPos = camera.transform.localPosition;
				origCamOrtho = camera.orthographicSize;
				
				idTracking[numTracking] = ptr.id;
		
				currPosTracking[numTracking] = ptr.origPos;
			
				if(numTracking==0)
				{
					origFingerCenter = ptr.origPos;
					origFingerDist=0f;
				}
				else 
				{
					// With the second finger, its midpoint and distance become the pinch baseline.
					origFingerCenter = (currPosTracking[0]+currPosTracking[1])/2f;
					origFingerDist = Vector3.Distance(currPosTracking[0], currPosTracking[1]);
				}
				
				numTracking++;
				
				m_cameraActionPending = numTracking > 1;
				
				// Reset Velocity
				m_velocity = Vector3.zero;
			}
			
			blockInput = false;
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			bool matchingId = false;
			
			// Only tracked ids update positions; a drag from any other pointer clears the pending
			// two-finger state.
			for(int i=0; i<numTracking && !matchingId; i++)
			{
				if(idTracking[i]==ptr.id)
				{
					currPosTracking[i] = ptr.devicePos;
					matchingId=true;
				}
			}
			
			if(matchingId)
			{
				Vector3 currentFingerCenter = (numTracking==1 ? currPosTracking[0] : (currPosTracking[0]+currPosTracking[1])/2f);
				
				if(numTracking==2) 
				{
					// Zoom follows the ratio of finger distances; for example, fingers going from
					// 100 to 200 apart turn size 300 into 150. A distance under 0.1 keeps the
					// scale at 1.
					float scaleMult = 1f, currentFingerDist = Vector3.Distance(currPosTracking[0], currPosTracking[1]);
					if(currentFingerDist > 0.1f)
						scaleMult = currentFingerDist/origFingerDist;
					
					float newZoomValue = origCamOrtho/scaleMult;
					m_displacementMagnitude += Mathf.Abs(newZoomValue - origCamOrtho);
					// Baselines roll forward each step. origCamOrtho keeps the unclamped size
					// while the camera gets the clamped one.
					origFingerDist = currentFingerDist;
					origCamOrtho = newZoomValue;
					
					camera.orthographicSize = Mathf.Clamp(newZoomValue, CamMinOrtho, CamMaxOrtho);
				}
			
				// The world-space change of the finger centre moves the camera the opposite way,
				// so content follows the finger. The offset is stored as velocity, and Update
				// applies it on the next frame.
				Vector3 currentCameraPos = origCamPos + (camera.ScreenToWorldPoint(origFingerCenter) - camera.ScreenToWorldPoint(currentFingerCenter));
				m_velocity = currentCameraPos - origCamPos;
				origFingerCenter = currentFingerCenter;
			
				origCamPos = currentCameraPos;
			
				blockInput = true;
				
			}
			else 
			{
				m_cameraActionPending = false;
			}
			
			// Fades start on the first drag and are cleared on release.
			if (!cameraFades) 
				EnableFades ();
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
		{
			// Clears tracking when nothing is pressed, so no release event is needed for that.
			if (Input.touchCount == 0 && !Input.GetMouseButton (0)) {
				ClearTracking ();
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			bool stopTracking = false;
			
			if(numTracking==1 && idTracking[0]==ptr.id)
			{
				numTracking=0;
				stopTracking = true;
			}
			else if(numTracking==2)
			{
				if(idTracking[0]==ptr.id)
				{
					numTracking=1;
					// The remaining finger moves into slot 0.
					idTracking[0] = idTracking[1];
					currPosTracking[0] = currPosTracking[1];
					stopTracking = true;
				}
				else if(idTracking[1]==ptr.id)
				{
					numTracking=1;
					stopTracking = true;
				}
				
				if (stopTracking) 
				{
					origFingerCenter = currPosTracking[0];
				}
				
				// Runs on any release while two are tracked, even if the released id is neither of
				// them.
				if (m_displacementMagnitude < 20f) 
				{
					// There was not a lot of motion, so lets fake a TwoFingerDown gesture
					TwoFingerDown();
				}
			}
			
			m_cameraActionPending = numTracking >= 2;
			
			m_displacementMagnitude = 0f;
			
			// A fling happens only when the last finger lifts, the event is not a tap, and four
			// samples exist.
			if (stopTracking && ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			{
				blockInput = true;
				if (stopTracking && numTracking == 0 && m_tracking.Count >= 4)
				{
					// This means that there were no more fingers
					// Get Angle Physics going if camera was panned around
					m_newVelocity = (m_tracking[0] - m_tracking[1]) * 0.5f;
					m_newVelocity += (m_tracking[1] - m_tracking[2]) * 0.75f;
					m_newVelocity += (m_tracking[2] - m_tracking[3]) * 1f;
					m_newVelocity /= 3f;
					m_velocity = m_newVelocity;
				}
			}
			
			else
			{
				// Taps and releases of untracked fingers stop any motion.
				m_velocity = Vector3.zero;
			}
			
			DisableFades ();
		}
		
		UIManager.instance.blockInput = m_cameraActionPending;
		
		return blockInput;
	}
	
	private Vector3 ClampCamPosition(Vector3 oldCamPos)
	{
		// t is 0 at CamMinOrtho and 1 at CamMaxOrtho. With 200 and 341.5, a size of 270.75 gives t
		// 0.5 and padding 81; at CamMaxOrtho the padding is 92.
		float t = (camera.orthographicSize - CamMinOrtho)*1f/( CamMaxOrtho - CamMinOrtho)*1f;
		float newPaddingYMin = (cameraPaddingYMinZoomOut + (cameraPaddingYMinZoomIn - cameraPaddingYMinZoomOut)* t);
		
		CamMinYPos = -(CamMaxOrtho-(camera.orthographicSize)+newPaddingYMin);
		CamMaxYPos = playSize.y/2f-(camera.orthographicSize)+cameraPaddingYMax;
		// The X range is zero at CamMaxOrtho, so a fully zoomed-out camera stays at the default x.
		// It widens by aspect times the zoom-in amount.
		CamMinXPos = (camera.aspect) * (-CamMaxOrtho+(camera.orthographicSize));
		CamMaxXPos = (camera.aspect) * (CamMaxOrtho-(camera.orthographicSize));
		
		// Bounds are offsets from the default camera position.
		CamMinYPos +=  DefaultCameraPosition.y;
		CamMaxYPos +=  DefaultCameraPosition.y;
		
		CamMinXPos +=  DefaultCameraPosition.x;
		CamMaxXPos +=  DefaultCameraPosition.x;
		
		Vector3 newCamPos = oldCamPos;
		
		newCamPos.x = Mathf.Clamp(oldCamPos.x, CamMinXPos, CamMaxXPos);
		newCamPos.y = Mathf.Clamp(oldCamPos.y, CamMinYPos, CamMaxYPos);
		return newCamPos;
	}
	
	private void EnableFades () 
	{
		cameraFades = true;
		cameraFadesTime = 0f;
		
		// Existing tweens are stopped so Update can set the fade colour directly.
		Go.killAllTweensWithTarget(InventoryController.instance.cameraBottomFade.transform);
		Go.killAllTweensWithTarget(InventoryController.instance.cameraTopFade.transform);
	}
	
	private void DisableFades () 
	{
		cameraFades = false;
		
		Go.killAllTweensWithTarget(InventoryController.instance.cameraBottomFade.transform);
		// Each fade tweens to clear over half a second.
		Go.to(InventoryController.instance.cameraBottomFade.transform, 0.5f, new TweenConfig().materialColor(Color.clear));
		
		Go.killAllTweensWithTarget(InventoryController.instance.cameraTopFade.transform);
		Go.to(InventoryController.instance.cameraTopFade.transform, 0.5f, new TweenConfig().materialColor(Color.clear));
	}
	
	void Update() 
	{
		if(!bDisabled)
		{
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			if(Mathf.Abs(wheel) > float.Epsilon)
			{
				// One wheel unit changes the size by 4, within the zoom limits.
				camera.orthographicSize = Mathf.Clamp(camera.orthographicSize-(wheel*4f), CamMinOrtho, CamMaxOrtho);
				camera.transform.localPosition = ClampCamPosition(camera.transform.localPosition);
				origCamPos = camera.transform.localPosition;
			}
			// The velocity is not applied in levels whose name contains "comic".
			if (!SceneController.instance.currentLevel.ToLower ().Contains ("comic")) 
			{
				camera.transform.localPosition = ClampCamPosition(camera.transform.localPosition + m_velocity);
			}
			// While fingers are down, velocity is zeroed here; with one finger the last four finger
			// centres are kept for the release fling.
			if (numTracking==1) 
			{
				m_velocity = Vector3.zero;
				
				m_tracking.Add(origFingerCenter);
				if (m_tracking.Count > 4)
					m_tracking.RemoveAt(0);
			} 
			else if (numTracking==0)
			{
				m_velocity = Vector3.Lerp(m_velocity, Vector3.zero, Time.deltaTime * m_friction );
			}
			else
			{
				m_velocity = Vector3.zero;
			}
			
			if (cameraFades)
			{
				cameraFadesTime += Time.deltaTime;
				// Alpha ping-pongs between 0 and 1 each second. Each fade is scaled by the
				// camera's distance from its bound, reaching full strength at 20 units or more.
				Color newColor = new Color(0.5f, 0.5f, 0.5f, Mathf.PingPong(cameraFadesTime, 1f));
				
				InventoryController.instance.cameraBottomFade.renderer.material.color = newColor*Mathf.Clamp(Mathf.Abs(transform.position.y - CamMinYPos)*0.05f, 0f, 1f);
				InventoryController.instance.cameraTopFade.renderer.material.color = newColor*Mathf.Clamp(Mathf.Abs(transform.position.y - CamMaxYPos)*0.05f, 0f, 1f);
			}
		}
	
		// Runs even when disabled, so stale fingers never survive a frame with no input.
		if (Input.touchCount == 0 && !Input.GetMouseButton (0)) 
		{
			idTracking[0] = 0;
			idTracking[1] = 0;
			numTracking = 0;
			m_tracking.Clear();
		}
	}

	public void ResetToPos(Vector3 pos)
	{
		StartCoroutine (ResetToPosRoutine (pos));
	}
	
	public IEnumerator ResetToPosRoutine(Vector3 pos)
	{
		float i = 0f;
		
		float origOrth = camera.orthographicSize; 
		Vector3 origPos = transform.position;
		
		// Keeps the camera's z so only x and y move.
		pos.z = transform.position.z;
		
		// The target is clamped as if fully zoomed out, because the animation ends at CamMaxOrtho.
		camera.orthographicSize = CamMaxOrtho; 
		pos = ClampCamPosition(pos);
		camera.orthographicSize = origOrth;
		
		while(i<1f)
		{
			// Steps of 5 × deltaTime make the move take about 0.2 seconds, eased by i².
			i = Mathf.Clamp(i + Time.deltaTime * 5f, 0f, 1f);
			camera.orthographicSize = Mathf.Lerp(origOrth, CamMaxOrtho, i*i);
			camera.transform.position = Vector3.Lerp (origPos, pos, i*i);
			yield return new WaitForSeconds(0f);
		}
		yield break;
	}
	
	private void ResetOrthographicSize()
	{
		BackgroundScript bs = BackgroundScript.instance;
		if (bs != null)
		{
			float newOrthographicSize = camera.orthographicSize;
			if (byWidth)
			{
				float width = bs.width;
				float offset = 0f;
				
				// Visible height is width divided by aspect, and the size is half of it; a width
				// of 1366 at 16:9 gives 768 and size 384.
				float size = (width + offset*2f) / Camera.main.aspect;
				newOrthographicSize = size / 2f;
			}
			else
			{
				newOrthographicSize = bs.height / 2;
			}
			
			playSize = new Vector2(bs.width, bs.height);
			camera.orthographicSize = newOrthographicSize;
			// The fit size becomes the zoom-out limit.
			CamMaxOrtho = newOrthographicSize;
	
			if (InventoryController.instance != null) 
			{
				// The top fade sits 2000 units left, at the top edge of the first UI camera; the
				// bottom one sits 64 units above that camera's bottom edge. Both use the top
				// fade's height.
				Vector3 fadePos = -Vector3.right * 2000f + Vector3.up * (UIManager.instance.uiCameras[0].camera.orthographicSize - InventoryController.instance.cameraTopFade.transform.lossyScale.y/2f);
				InventoryController.instance.cameraTopFade.transform.position = fadePos;
				InventoryController.instance.cameraTopFade.renderer.material.color = Color.clear;
	
				fadePos = -Vector3.right * 2000f - Vector3.up * (UIManager.instance.uiCameras[0].camera.orthographicSize - InventoryController.instance.cameraTopFade.transform.lossyScale.y/2f - 64f);
				InventoryController.instance.cameraBottomFade.transform.position = fadePos;
				InventoryController.instance.cameraBottomFade.renderer.material.color = Color.clear;
			
			}
		}
		else 
		{
			Debug.Log("No BackgroundScript was found. Running on default parameters.");
			// Without a background, screen pixels are used as the play area.
			playSize = new Vector2(Screen.width,Screen.height);
		}
	
	}
	
	public void EnableMagnifyingGlass()
	{
		m_magnifyingGlassEnabled = true;
	}
	
	public void DisableMagnifyingGlass()
	{
		m_magnifyingGlassEnabled = false;
		
		// Hide the Magnifying Glass
		InventoryController.instance.MagnifyingGlass.Hide(true, true);
	
	}
	
	public void TwoFingerDown()
	{
		if (m_magnifyingGlassEnabled)
		{
			Debug.Log ("There are now two fingers pressing down!");
			// A fake two-finger down toggles the glass rather than only showing it.
			if (InventoryController.instance.MagnifyingGlass.Visible == false) 
			{
				InventoryController.instance.MagnifyingGlass.Show(true, true);
			} 
			else 
			{
				InventoryController.instance.MagnifyingGlass.Hide(true, true);
			}
		}
	}
}
