/*
 * Drives a customer's on-screen figure. Init stores the order data and tints the body. ToState
 * forwards an event id to the attached StateMachine, whose states, such as the normal and sad
 * nodes, set the face animation. The three context-menu methods let the mood be switched by hand
 * from the Inspector.
 */
using UnityEngine;
using System;

public class CustomerController : IWBaseMonoBehaviour {

    #region Properties
    [SerializeField]
    private BehaviourMachine.StateMachine currentStateMachine;

    [SerializeField]
    private Animator currentAnimator;

    [SerializeField]
    private Color[] bodyColors;

    [SerializeField]
    private UnityEngine.UI.Image bodyImage;
    #endregion

    #region Fields
    private Customer currentCustomer;
    #endregion

    #region Methods
    public Customer CurrentCustomer {
        get {
            return this.currentCustomer;
        }
        set {
            this.currentCustomer = value;
        }
    }

    public virtual void Init(Customer customer) {
        this.currentCustomer = customer;

        // Seeding from the OrderUid hash gives the same color for the same hash. bodyColors must
        // hold at least one entry, because Next(0, Length) returns an index from 0 up to Length
        // minus one.
        System.Random random = new System.Random(customer.OrderUid.GetHashCode() + 2016);
        this.bodyImage.color = bodyColors[random.Next(0, bodyColors.Length)];
    }

    public BehaviourMachine.StateMachine CurrentStateMachine {
        get {
            return this.currentStateMachine;
        }
        set {
            this.currentStateMachine = value;
        }
    }

    public Animator CurrentAnimator {
        get {
            return this.currentAnimator;
        }
        set {
            this.currentAnimator = value;
        }
    }

    /// <summary>
    /// The int is matched against the machine's event ids, such as those in CustomerBlackboard.
    /// </summary>
    public virtual void ToState(int customerState) {
        CurrentStateMachine.SendEvent(customerState);
    }

    [ContextMenu("To Sad")]
    public void ToSad() {
        ToState(CustomerBlackboard.OnSad);
    }

    [ContextMenu("To Smile")]
    public void ToSmile() {
        ToState(CustomerBlackboard.OnSmile);
    }

    [ContextMenu("To Normal")]
    public void ToNormal() {
        ToState(CustomerBlackboard.OnNormal);
    }
    #endregion
}

/// <summary>
/// These are the event ids that ToSad, ToNormal and ToSmile pass to ToState.
/// </summary>
public class CustomerBlackboard : BehaviourMachine.Blackboard {
    public static readonly int OnSad = 789548743;
    public static readonly int OnNormal = 1133921285;
    public static readonly int OnSmile = 1248129706;
}
