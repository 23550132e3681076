/*
 * Serializable container over PrefabLinker types; its body declares no members.
 */
using System;

[Serializable]
public class PrefabsContainer<T, TLinker> where TLinker : PrefabLinker<T>
{
}
