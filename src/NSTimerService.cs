/*
 * Declares a service type that binds itself to NSTimerManager and adds no members of its own.
 */
using UnityEngine;

public class NSTimerService : IWService<NSTimerService, NSTimerManager>
{
    
}
