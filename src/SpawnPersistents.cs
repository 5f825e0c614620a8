/*
 * Instantiates the persistent objects once per run, from optionalTrans or the Resources prefab
 * "Persistents", keeps them across scene loads and then removes this component.
 */
using UnityEngine;


public class SpawnPersistents : MonoBehaviour
{
	public Transform optionalTrans;


	/// <summary>
	/// Static, so copies in later scenes only remove themselves.
	/// </summary>
	private static bool spawned = false;
	
	void Awake()
	{
		if (spawned)
		{
			Destroy(this);
			return;
		}
		
		spawned = true;
		
		GameObject prefab;
		if (optionalTrans != null)
			prefab = optionalTrans.gameObject;
		else
			prefab = (GameObject)Resources.Load("Persistents", typeof(GameObject));

		GameObject newInstance = (GameObject)Instantiate(prefab);
		newInstance.name = "Persistents"+Application.loadedLevelName;
		DontDestroyOnLoad(newInstance);
		
		Destroy(this);
	} 
}
