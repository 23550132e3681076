// Instantiates its sub-window prefab (IWObjectRef's prefabRef) under itself in Awake.
public class IWUISubWindowLinker : IWObjectRef
{
}
