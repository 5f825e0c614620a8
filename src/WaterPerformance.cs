/*
 * Picks water quality on Awake: High on standalone, Low on low-end devices (which overrides High),
 * otherwise Medium. Low destroys the water, displacement, reflection and lighting components and
 * disables every WaterTile. High loads the Water4Example material, turns on edge blending and high
 * quality, and enables those components and tiles. Medium leaves the scene as authored.
 */
using UnityEngine;


public class WaterPerformance : MonoBehaviour
{
	enum wQuality
    {
        Low,
        Medium,
        High
    };
  

    void Awake()
	{
        wQuality wantedQuality = wQuality.Medium; 
        
        if (GameUtils.IsStandalone())
        {
            wantedQuality = wQuality.High;
        }
        
        if (GameUtils.IsLowEndDevice())
        {
            wantedQuality = wQuality.Low;
        }


        // Fetched before the Low branch, which destroys it through its own lookup; the High branch
        // expects this and the other child components to exist.
        WaterBase water = GetComponentInChildren<WaterBase>();
        
        if (wantedQuality == wQuality.Low)
        {
            Destroy(GetComponentInChildren<WaterBase>());
            Destroy(GetComponentInChildren<GerstnerDisplace>());
            Destroy(GetComponentInChildren<PlanarReflection>());
            Destroy(GetComponentInChildren<SpecularLighting>());

            WaterTile[] tiles = GetComponentsInChildren<WaterTile>();
            foreach (WaterTile tile in tiles)
            {
                tile.enabled = false;
            }

            // Returns so nothing touches the destroyed components; Destroy takes effect only at
            // the end of the frame.
            return;
        }
        

        if (wantedQuality == wQuality.High)
        {
            Material mat = Resources.Load("Water4Example",typeof(Material)) as Material;
            water.sharedMaterial = mat;
            water.enabled = true;
            water.edgeBlend = true;
            water.waterQuality = WaterQuality.High;
            GetComponentInChildren<GerstnerDisplace>().enabled = true;
            GetComponentInChildren<PlanarReflection>().enabled = true;
            GetComponentInChildren<SpecularLighting>().enabled = true;

            WaterTile[] tiles = GetComponentsInChildren<WaterTile>();
            foreach (WaterTile tile in tiles)
            {
                tile.enabled = true;
            }

        }
	}

}
