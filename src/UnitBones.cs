/*
 * Exposes three head anchor transforms (run, dead, front) that are set in the Inspector, with
 * read-write properties. UnitController looks this component up among its children when none is
 * assigned.
 */
using UnityEngine;

public class UnitBones : MonoBehaviour
{
    [SerializeField]
    private Transform headRunAnchor;
    [SerializeField]
    private Transform headDeadAnchor;
	[SerializeField]
	private Transform headFrontAnchor;

	public Transform HeadRunAnchor
	{
		get
		{
			return headRunAnchor;
		}

		set
		{
			headRunAnchor = value;
		}
	}

	public Transform HeadDeadAnchor
	{
		get
		{
			return headDeadAnchor;
		}

		set
		{
			headDeadAnchor = value;
		}
	}

	public Transform HeadFrontAnchor
	{
		get
		{
			return headFrontAnchor;
		}

		set
		{
			headFrontAnchor = value;
		}
	}
}
