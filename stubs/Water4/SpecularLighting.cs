// Stand-in for the Water4 standard water's SpecularLighting: a component with no rendering.
using UnityEngine;

public class SpecularLighting : MonoBehaviour { }
