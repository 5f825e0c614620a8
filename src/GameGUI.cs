using UnityEngine;

public class GameGUI : MonoBehaviour
{
	public static GameGUI SP;

	public UILabel fireCooldownLabel;

	void Awake()
	{
		SP = this;
	}

	/// <summary>
	/// Shows the reload state: the part of the reload still to go (0 or less once ready), and
	/// whether the fast-fire powerup is on.
	/// </summary>
	public void SetFirecooldown(float fraction, bool poweredUp)
	{
		string state = fraction > 0 ? "RELOAD " + Mathf.CeilToInt(fraction * 100) + "%" : "READY";
		fireCooldownLabel.text = poweredUp ? state + " x2" : state;
	}
}
