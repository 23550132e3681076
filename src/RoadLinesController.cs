/*
 * Holds the street's center road lines and the highlight animators set in the inspector. Other
 * nodes read CenterRoadLines to show or hide them. HighlightLine has an empty body.
 */
using UnityEngine;

public class RoadLinesController : MonoBehaviour 
{
    [SerializeField]
    private Transform centerRoadLines;

    [SerializeField]
    private Animator[] roadLinesHighlight;

    public Transform CenterRoadLines
    {
        get { return centerRoadLines; }
        set { centerRoadLines = value; }
    }

    private int HighlightHash = Animator.StringToHash("IsWaiting");

    public virtual void HighlightLine (int lineIndex) 
    {
    }
}
