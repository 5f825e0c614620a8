// Stand-in for the Water4 standard water's WaterBase: keeps its settings; renders nothing.
using UnityEngine;

public class WaterBase : MonoBehaviour
{
	public Material sharedMaterial;
	public bool edgeBlend;
	public WaterQuality waterQuality = WaterQuality.Medium;
}
