/*
 * Holds a key's letter and references to the neighbouring key objects in each direction.
 */
using UnityEngine;

public class KeyboardKey : MonoBehaviour
{
    public GameObject up, down, left, right;
    public string letter;
}
