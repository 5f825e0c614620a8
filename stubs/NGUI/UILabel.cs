// Stand-in for NGUI's UILabel: keeps the text and alpha that the game sets; draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public float alpha = 1;
}
