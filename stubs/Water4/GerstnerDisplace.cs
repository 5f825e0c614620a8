// Stand-in for the Water4 standard water's GerstnerDisplace: a component with no rendering.
using UnityEngine;

public class GerstnerDisplace : MonoBehaviour { }
