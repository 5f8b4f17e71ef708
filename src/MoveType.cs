using UnityEngine;

/// <summary>
/// How an engine applies its value: as a position along its axis or a rotation about it.
/// </summary>
public enum MoveType
{
    translation,
    rotation
}
