using UnityEngine;

/// <summary>
/// The blue flash that a riveted panel gets when the rivet turns it into a moving body.
/// </summary>
public class PanelingBlueFade : BlueFade
{
}
