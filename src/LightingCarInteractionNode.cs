/*
 * Handles lighting cars with the same collision behaviour as ordinary cars, inheriting all of it
 * unchanged.
 */
using System;

[Serializable]
public class LightingCarInteractionNode : CarInteractionNode
{
}
