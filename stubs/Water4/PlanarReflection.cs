// Stand-in for the Water4 standard water's PlanarReflection: a component with no rendering.
using UnityEngine;

public class PlanarReflection : MonoBehaviour { }
