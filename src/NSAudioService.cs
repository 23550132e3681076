/*
 * A service singleton that gives global access to the shared IWAudioManager.
 */
using UnityEngine;

public class NSAudioService : IWService<NSAudioService,IWAudioManager> {


}
