using UnityEngine;

/// <summary>
/// Marks a surface that a gravity jump can land on.
/// </summary>
public class Wall : MonoBehaviour
{
}
