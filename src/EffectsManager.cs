using UnityEngine;

public class EffectsManager : MonoBehaviour
{
	public static EffectsManager SP;

	void Awake()
	{
		SP = this;
	}

	/// <summary>
	/// Instantiates the named effect's prefab from Resources at the position and returns it.
	/// </summary>
	public GameObject SpawnEffect(string effectName, Vector3 position)
	{
		GameObject prefab = (GameObject)Resources.Load(effectName, typeof(GameObject));
		return (GameObject)Instantiate(prefab, position, Quaternion.identity);
	}
}
