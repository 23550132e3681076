/*
 * Service entry that exposes an ITrophyManager through the shared IWService base.
 */
using UnityEngine;

public class TrophyService: IWService<TrophyService, ITrophyManager> {
}
