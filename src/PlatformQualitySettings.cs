using UnityEngine;

public static class PlatformQualitySettings
{
	/// <summary>
	/// Gives the renderers the plain diffuse shader, for devices that can't afford their own.
	/// </summary>
	public static void SetDiffuseRenderer(Renderer[] renderers)
	{
		Shader diffuse = Shader.Find("Diffuse");
		foreach (Renderer r in renderers)
		{
			r.material.shader = diffuse;
		}
	}
}
