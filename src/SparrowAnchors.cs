/*
 * Sparrow anchor container that inherits random child-anchor selection without changes.
 */
using UnityEngine;

public class SparrowAnchors : AnchorsContainer
{

}
