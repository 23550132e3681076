/*
 * Lets GameController be reached through this service's Instance.Manager.
 */
using UnityEngine;

public class GameControllerService : IWService<GameControllerService, GameController> {
}
