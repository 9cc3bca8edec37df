/*
 * Declares the named InControl actions a player can use and creates them in the constructor;
 * PlayerData adds their bindings and reads their state. movement and look have no bindings of
 * their own but combine four single-direction actions each into a vector.
 */
using InControl;

public class GlobalActionsSet : PlayerActionSet
{
    /// <summary>
    /// pauseNOT holds buttons whose press cancels a pause request on the same frame.
    /// </summary>
    public PlayerAction pause;
    public PlayerAction pauseNOT;
    public PlayerAction selectKey;

    public PlayerTwoAxisAction movement;
        public PlayerTwoAxisAction look;
    public PlayerAction interact;

    public PlayerAction triggerFire;
    public PlayerAction triggerAlt;
    public PlayerAction crouch;
    public PlayerAction jump;
    public PlayerAction hero;

    public PlayerAction selectPrevious;
    public PlayerAction selectNext;
    public PlayerAction throwItem;
    public PlayerAction kick;
    public PlayerAction confirm;
    public PlayerAction cancel;
    public PlayerAction leftStickVertical;
    public PlayerAction leftStickHorizontal;
    public PlayerAction rightStickVertical;
    public PlayerAction rightStickHorizontal;

    public PlayerAction arrowUp;
    public PlayerAction arrowDown;
    public PlayerAction arrowLeft;
    public PlayerAction arrowRight;

    public PlayerAction leftStickXLeft;
    public PlayerAction leftStickXRight;
    public PlayerAction leftStickYUp;
    public PlayerAction leftStickYDown;

    public PlayerAction rightStickXLeft;
    public PlayerAction rightStickXRight;
    public PlayerAction rightStickYUp;
    public PlayerAction rightStickYDown;

    public GlobalActionsSet()
    {
        // Each string names the action inside the set; saved binding data refers to actions by
        // these names, so renaming one leaves its saved bindings unmatched.
        pause = CreatePlayerAction("Pause");
        pauseNOT = CreatePlayerAction("PauseNOT");
        // The field selectKey is registered under the name "Select".
        selectKey = CreatePlayerAction("Select");

        leftStickXLeft = CreatePlayerAction("LeftStickXLeft");
        leftStickXRight = CreatePlayerAction("LeftStickXRight");
        leftStickYUp = CreatePlayerAction("LeftStickYUp");
        leftStickYDown = CreatePlayerAction("LeftStickYDown");

        rightStickXLeft = CreatePlayerAction("RightStickXLeft");
        rightStickXRight = CreatePlayerAction("RightStickXRight");
        rightStickYUp = CreatePlayerAction("RightStickYUp");
        rightStickYDown = CreatePlayerAction("RightStickYDown");

        // Arguments run negative X, positive X, negative Y, positive Y, so down comes before up
        // and W (bound to leftStickYUp) yields a positive Y.
        movement = CreateTwoAxisPlayerAction(leftStickXLeft, leftStickXRight, leftStickYDown, leftStickYUp);
        look = CreateTwoAxisPlayerAction(rightStickXLeft, rightStickXRight, rightStickYDown, rightStickYUp);
        interact = CreatePlayerAction("Interact");
        triggerFire = CreatePlayerAction("Fire");
        triggerAlt = CreatePlayerAction("Alt");
        crouch = CreatePlayerAction("Crouch");
        jump = CreatePlayerAction("Jump");
        hero = CreatePlayerAction("Hero");

        selectPrevious = CreatePlayerAction("Select - previous");
        selectNext = CreatePlayerAction("Select - next");
        throwItem = CreatePlayerAction("Drop Item");
        kick = CreatePlayerAction("Kick");
        confirm = CreatePlayerAction("Confirm");
        cancel = CreatePlayerAction("Cancel");
    }
}
