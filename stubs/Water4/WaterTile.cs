// Stand-in for the Water4 standard water's WaterTile: a component with no rendering.
using UnityEngine;

public class WaterTile : MonoBehaviour { }
