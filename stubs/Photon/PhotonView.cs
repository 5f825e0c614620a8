// Stand-in for Photon Unity Networking (PUN)'s PhotonView, offline: an RPC to All runs the [RPC]
// method on this object at once; one to Others reaches nobody.
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	public PhotonPlayer owner;

	public bool isMine { get { return owner == null || owner.isLocal; } }

	void Awake()
	{
		PhotonNetwork.networkingPeer.photonViewList.Add(this);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target != PhotonTargets.All)
			return;
		object[] withInfo = new object[parameters.Length + 1];
		parameters.CopyTo(withInfo, 0);
		withInfo[parameters.Length] = new PhotonMessageInfo();
		foreach (UnityEngine.MonoBehaviour b in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
			foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.IsDefined(typeof(RPC), true))
					m.Invoke(b, m.GetParameters().Length > parameters.Length ? withInfo : parameters);
	}
}
