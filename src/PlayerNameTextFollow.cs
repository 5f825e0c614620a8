/*
 * Keeps a name label over its target in screen space and destroys itself when the target is gone.
 * Each physics step it projects the target plus a camera-relative offset to viewport coordinates
 * and scales them to a GUI space 1536 units high. It hides the label behind the camera and fades
 * and shrinks it between 25 and 750 units. The label is recoloured while its player equals
 * EventManager.SP.markPlayerAsYellow.
 */
using UnityEngine;

public class PlayerNameTextFollow : MonoBehaviour
{
	public Transform target;
	public Vector3 offset = Vector3.zero;
	public Vector3 pixelOffset = Vector3.zero;
	public float textSize = 30;
	
	private Camera mainCam;
	private UILabel label;
	private PhotonPlayer targetPlayer;
	private bool isYellow = false;
	
	private bool skip = true;

	void Awake()
	{
		mainCam = Camera.main;
		label = GetComponent<UILabel>();
	}

	void FixedUpdate()
	{
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}
		
		// On mobile the first call returns early and clears skip; later calls run normally.
		if (GameUtils.IsMobile() && skip)
		{
			skip = !skip;
			return;
		}
		
		if (targetPlayer != null)
		{
			// isYellow means the text is rebuilt only when the mark changes, not every step; the
			// prefix is a label colour tag.
			if (!isYellow && targetPlayer == EventManager.SP.markPlayerAsYellow)
			{
				label.text = "[ff4500]"+targetPlayer.name;
				isYellow = true;
			}
			else if (isYellow && EventManager.SP.markPlayerAsYellow != targetPlayer)
			{
				label.text = targetPlayer.name;
				isYellow = false;
			}
		}

		Vector3 targetPos = target.position + mainCam.transform.TransformDirection(offset);
		Vector3 guiPos = mainCam.WorldToViewportPoint(targetPos);

		if (guiPos.z < 0)
		{
			label.enabled  = false;
		}
		else 
		{
			label.enabled = true;
		}
		transform.localPosition = new Vector3 (guiPos.x * GUIUtils.GetGUIWidth(),guiPos.y * 1536f,0) + pixelOffset;

		// Fade out when the target is getting further away from the camera
		Vector3 dif = mainCam.transform.position - targetPos;
		float distance = dif.magnitude;
		// Alpha is 1 at 25 units or closer and 0 at 750, e.g. 0.5 at 387.5. The scale follows the
		// same ramp from 0.1 to 1 times textSize, so at 387.5 it is 0.55*30 = 16.5.
		label.alpha = Mathf.InverseLerp(750f,25f,distance);

		transform.localScale = Vector3.one * textSize * Mathf.Lerp(0.1f,1f,Mathf.InverseLerp(750f,25f,distance));
	}

	public void SetTarget(Transform newtransform,PhotonPlayer player)
	{
		target = newtransform;
		targetPlayer = player;
		// Runs an update at once so the label is placed before its first physics step.
		FixedUpdate();
	}
}
