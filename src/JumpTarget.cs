using UnityEngine;

/// <summary>
/// The child of a character that marks where its gravity jump goes.
/// </summary>
public class JumpTarget : MonoBehaviour
{
}
