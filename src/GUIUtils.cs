using UnityEngine;

public static class GUIUtils
{
	/// <summary>
	/// The GUI's width at its fixed height of 1536, from the screen's aspect.
	/// </summary>
	public static float GetGUIWidth()
	{
		return 1536f * Screen.width / Screen.height;
	}
}
