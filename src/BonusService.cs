/*
 * Declares no members; IWService is closed over BonusService and IBonusStorageManager.
 */
using UnityEngine;

public class BonusService : IWService<BonusService, IBonusStorageManager>
{
}
