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
