/*
 * Spawns the lobby menu object across the network when this behaviour starts. StartGame prints a
 * line to the console.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LobbyManager : NetworkBehaviour
{
    public GameObject lobbyMenu;
    int playerCount;
    // Use this for initialization
    void Start ()
    {
        NetworkServer.Spawn(lobbyMenu);
    }

    public void StartGame()
    {
        print("thing");
    }
}
