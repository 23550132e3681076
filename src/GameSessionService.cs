/*
 * Service type whose manager is the session controller; it adds no members.
 */
using UnityEngine;

public class GameSessionService : IWService<GameSessionService, GameSessionController> 
{
}
