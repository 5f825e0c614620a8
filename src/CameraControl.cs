/*
 * Free-fly camera that starts disabled. Enabling it hides and locks the cursor, and disabling it
 * restores the cursor. The mouse sets yaw and a pitch clamped to ±90 degrees, numpad keys move it
 * along its local axes, and keypad plus and minus change the speed in steps of 5. Movement runs in
 * FixedUpdate because useFixedUpdate is true.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public static CameraControl SP;
	
	private float rotationY = 0.0f;
	
	private float speed = 30;
	
	private bool useFixedUpdate = true;
	
	void Awake()
	{
		SP = this;
		enabled = false;
	}
	
	void OnEnable()
	{
		Screen.showCursor = false;
		Screen.lockCursor = true;
		// Seeds pitch from the current rotation as a signed angle so enabling doesn't snap the
		// view: an x of 350 gives DeltaAngle -10, so rotationY is 10.
		rotationY = -Mathf.DeltaAngle(0, transform.localEulerAngles.x);
	}
	
	void OnDisable()
	{
		Screen.showCursor = true;
		Screen.lockCursor = false;
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.KeypadPlus))
			speed += 5;
		if (Input.GetKeyDown(KeyCode.KeypadMinus))
			speed -= 5;
		
		if (useFixedUpdate) 
			return;
		DoControls();
	}
	
	void FixedUpdate()
	{
		if (!useFixedUpdate)
			return;
		DoControls();
	}
	
	
	
	void DoControls()
	{
			
		
		float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * 100 * Time.deltaTime;
		rotationY += Input.GetAxis("Mouse Y") * 100 * Time.deltaTime;
		rotationY = Mathf.Clamp (rotationY, -90, 90);
		
		
		transform.localEulerAngles = new Vector3(-rotationY,rotationX,0);
			
		
		// Calculate translation
		Vector3 trans = new Vector3(	((Input.GetKey(KeyCode.Keypad4) ? -speed:0) + 
										(Input.GetKey(KeyCode.Keypad6) ? speed:0)) * (Time.deltaTime),
										((Input.GetKey(KeyCode.Keypad3) ? -speed:0) + 
										(Input.GetKey(KeyCode.Keypad9) ? speed:0)) * (Time.deltaTime),
										((Input.GetKey(KeyCode.Keypad2) ? -speed:0) + 
										(Input.GetKey(KeyCode.Keypad8) ? speed:0)) * (Time.deltaTime));
		
		// Offsets are local; TransformDirection turns them into world space, so 8 and 2 move along
		// the view, 4 and 6 sideways, and 9 and 3 up and down.
		transform.position += transform.TransformDirection(trans);
	}
	
}
