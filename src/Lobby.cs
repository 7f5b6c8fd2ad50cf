/*
 * PlayerLobbyAdd spawns a player panel across the network, parents it to this lobby, and stacks it
 * down from the top right. The panel added when n players are already counted sits at y 0.95 −
 * 0.15n, so the fourth sits at 0.5.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Lobby : NetworkBehaviour
{
    int playerCount;
    public GameObject canvasPrefab, panelPrefab;
    GameObject instantiateObject;
    // Use this for initialization
    void Start ()
    {

    }

    public void PlayerLobbyAdd()
    {
        instantiateObject = Instantiate(panelPrefab);
        NetworkServer.Spawn(instantiateObject);
        instantiateObject.GetComponent<PlayerInfoUpdate>().SetLobbyParent(this.gameObject);
        instantiateObject.GetComponent<PlayerInfoUpdate>().SetPosition(new Vector2(0.95f, 0.95f - 0.15f * playerCount));
        playerCount++;
        // The count is raised before naming, so names start at "Player 1".
        instantiateObject.GetComponentInChildren<PlayerInfoUpdate>().name = "Player " + playerCount;
    }
}
