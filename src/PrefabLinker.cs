/*
 * Serializable generic linker with no members declared in its body.
 */
using System;

[Serializable]
public class PrefabLinker<T>
{
}
