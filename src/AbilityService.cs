/*
 * Declares no members; IWService is closed over AbilityService and AbilityManager.
 */
using UnityEngine;

public class AbilityService : IWService<AbilityService, AbilityManager>
{
}
