/*
 * Declares the Area and Direction enums; Area includes a None member.
 */
using UnityEngine;

public enum Area
{
    Top,
    Left,
    Right,
    Normal,
    CornerLeft,
    CornerRight,
    None,
}

public enum Direction
{
    Left,
    Right,
    Both,
}
