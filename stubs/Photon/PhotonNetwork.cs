// Stand-in for Photon Unity Networking (PUN), offline: one local client that is the master.
// Scene objects (no owner) are the master's, so they are this client's.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum PhotonTargets { All, Others }

public class PhotonMessageInfo { }

public class PhotonPlayer
{
	public readonly bool isLocal;
	public readonly int ID;
	public string name;
	public Hashtable customProperties = new Hashtable();

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		ID = actorID;
		this.name = name;
	}
}

public class NetworkingPeer
{
	public List<PhotonView> photonViewList = new List<PhotonView>();

	// Forgets the view on this client alone, telling nobody else.
	public void LocalCleanPhotonView(PhotonView view) { photonViewList.Remove(view); }
}

public static class PhotonNetwork
{
	public static PhotonPlayer player = new PhotonPlayer(true, 1, "Player");
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
}

public static class Extensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
