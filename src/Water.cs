using UnityEngine;

/// <summary>
/// Marks water, which puts out the magma it touches.
/// </summary>
public class Water : MonoBehaviour
{
}
