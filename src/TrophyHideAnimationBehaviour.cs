/*
 * Animation listener type for the trophy hide animation that adds nothing of its own.
 */
using UnityEngine;

public class TrophyHideAnimationBehaviour: AnimationListener {

}
