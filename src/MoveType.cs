using UnityEngine;

/// <summary>
/// How a panel is moved by user input.
/// </summary>
public enum MoveType
{
    translation,
    rotation
}
