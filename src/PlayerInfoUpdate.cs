using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// A player's panel in the lobby. Its name is synced across the network and shown in its Text.
/// </summary>
public class PlayerInfoUpdate : NetworkBehaviour
{
	[SyncVar]
	public new string name;

	/// <summary>
	/// The property that Unity's networking generates for the name SyncVar, written out here
	/// since nothing generates it.
	/// </summary>
	public string Networkname
	{
		get { return name; }
		set { name = value; }
	}

	// Update is called once per frame
	void Update()
	{
		GetComponentInChildren<Text>().text = name;
	}

	// The panel keeps its local layout under the lobby.
	public void SetLobbyParent(GameObject lobby)
	{
		transform.SetParent(lobby.transform, false);
	}

	public void SetPosition(Vector2 position)
	{
		GetComponent<RectTransform>().anchorMin = position;
		GetComponent<RectTransform>().anchorMax = position;
	}
}
