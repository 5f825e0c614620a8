/*
 * Stops the clip at start, then polls every half second once PlayerManager has loaded its info. It
 * plays the clip on the first audible poll with SFX enabled and keeps mute in line with the
 * setting. 3D sounds out of range are muted. On low-end devices the source is muted and polling
 * never starts.
 */
using UnityEngine;

public class SFXObject : MonoBehaviour
{
	public bool soundIs3D = false;
	
	private Transform camTrans;
	
	private bool firstUpdate = true;

	void Awake()
	{
		audio.Stop();
		
		camTrans = Camera.main.transform;

        if (GameUtils.IsLowEndDevice())
        {
            audio.mute = true;
            enabled = false;
            return;
        }
		
		InvokeRepeating("AudioUpdate",0.0f,0.5f);
	}
	
	private void AudioUpdate()
	{
		if (PlayerManager.SP.hasLoadedInfo)
		{
			bool audible = true;
			if (soundIs3D && GameUtils.AreWeInGame())
			{
				float dist = Vector3.Distance(camTrans.position,transform.position);
				// The sound is audible when the listener is within range (125 on mobile, 200
				// otherwise).
				audible = dist < (GameUtils.IsMobile() ? 125 : 200);
			
				if (!audible)
				audio.mute = true;
			}
		
			if (audible)
			{
				// Play is called once; later polls only toggle mute.
				if (PlayerManager.SP.enableSFX && firstUpdate)
				{
					audio.Play();
					firstUpdate = false;
				}
				audio.mute = !PlayerManager.SP.enableSFX;
			}
		}
	}
}
