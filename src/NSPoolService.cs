using UnityEngine;

/// <summary>
/// Binds INSPoolManager as the manager type of the generic IWService base.
/// </summary>
public class NSPoolService : IWService<NSPoolService, INSPoolManager>
{
}
