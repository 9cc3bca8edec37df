/*
 * Wraps one InControl action set per player. It installs default keyboard, mouse and gamepad
 * bindings, hands the confirm, cancel and movement actions to the UI input module, and exposes
 * per-action queries that gameplay and menus poll each frame. Saved bindings live in a static
 * string shared by all instances: SetInputData stores it and re-applies it to PlayerSystem.player,
 * and GetInputDataString serializes that player's current set. Construction always builds the
 * defaults first and loads the saved string only afterwards, because loading needs an existing set
 * to write into.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using InControl;
using RootMotion;
using RootMotion.Dynamics;
using zl;
using UnityEngine.SceneManagement;
using pan;

public class PlayerData
{
    public bool isPlaying = false; // shows whether that player is in presence or no

    internal bool isAssigned = false;

    /// <summary>
    /// Serialized binding data shared by every instance; empty means nothing saved, so the defaults
    /// stay in force.
    /// </summary>
    public static string inputData = "";

    /// <summary>
    /// Rebuilt from scratch by every InitInControl call, which drops any rebinding made to the
    /// previous set.
    /// </summary>
    private GlobalActionsSet actionSet;

    /// <summary>
    /// Stores the text first so that players created later also load it, then re-applies it to the
    /// current player at once; with no current player only the stored text changes.
    /// </summary>
    public static void SetInputData(string txt)
    {
        inputData = txt;
        if (PlayerSystem.player != null)
        {
            PlayerSystem.player.LoadData();
        }
    }

    public List<PlayerAction> customizablePlayerActions;
    public List<PlayerAction> nonCustomizableActions;
    public int index = -1;

    /// <summary>
    /// Returns an empty string when there is no current player, which LoadData treats as no saved
    /// data.
    /// </summary>
    internal static string GetInputDataString()
    {
        if (PlayerSystem.player != null)
        {
            return PlayerSystem.player.actionSet.Save();
        }
        return "";
    }

    internal bool isKeyboard = true;

    /// <summary>
    /// Builds the default set before LoadData, since LoadData writes into the set that
    /// InitInControl creates.
    /// </summary>
    public PlayerData(int freeIndex)
    {
        index = freeIndex;
        isPlaying = true;
        InitInControl();
        LoadData();
    }

    public void LoadData()
    {
        Debug.Log("---Load input data ");

        // Load overwrites the defaults with the saved bindings; skipping it on empty text leaves
        // the defaults.
        if (inputData != "")
        {
            actionSet.Load(inputData);
        }

    }

    /// <summary>
    /// Discards the current set, including any rebinding, and builds fresh defaults; the stored
    /// text is neither re-applied nor cleared.
    /// </summary>
    public void ResetToDefaults()
    {
        InitInControl();
    }

    public void InitInControl()
    {
        // InControl part
        actionSet = new GlobalActionsSet();

        // pause takes only Escape, while pauseNOT collects gamepad system-type buttons;
        // PauseWasPressed refuses a pause on any frame in which one of those is pressed.
        actionSet.pause.AddDefaultBinding(Key.Escape);
        actionSet.pauseNOT.AddDefaultBinding(InputControlType.System);
        actionSet.pauseNOT.AddDefaultBinding(InputControlType.Share);
        actionSet.pauseNOT.AddDefaultBinding(InputControlType.Home);
        actionSet.pauseNOT.AddDefaultBinding(InputControlType.Power);
        actionSet.pauseNOT.AddDefaultBinding(InputControlType.Capture);
        actionSet.pauseNOT.AddDefaultBinding(InputControlType.View);
        actionSet.pauseNOT.AddDefaultBinding(InputControlType.Minus);
        actionSet.pauseNOT.AddDefaultBinding(InputControlType.Select);
        actionSet.pauseNOT.AddDefaultBinding(InputControlType.Back);
        
        // View, Minus, Select and Back are bound to both selectKey and pauseNOT, so pressing one
        // triggers selectKey and blocks a pause that frame.
        actionSet.selectKey.AddDefaultBinding(Key.F1);
        actionSet.selectKey.AddDefaultBinding(InputControlType.View);
        actionSet.selectKey.AddDefaultBinding(InputControlType.Minus);
        actionSet.selectKey.AddDefaultBinding(InputControlType.Select);
        actionSet.selectKey.AddDefaultBinding(InputControlType.Command);
        actionSet.selectKey.AddDefaultBinding(InputControlType.Back);

        actionSet.hero.AddDefaultBinding(Key.H);
        actionSet.hero.AddDefaultBinding(InputControlType.DPadLeft);

        actionSet.leftStickXLeft.AddDefaultBinding(Key.A);
        actionSet.leftStickXLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

        actionSet.leftStickXRight.AddDefaultBinding(Key.D);
        actionSet.leftStickXRight.AddDefaultBinding(InputControlType.LeftStickRight);

        actionSet.leftStickYUp.AddDefaultBinding(Key.W);
        actionSet.leftStickYUp.AddDefaultBinding(InputControlType.LeftStickUp);

        actionSet.leftStickYDown.AddDefaultBinding(Key.S);
        actionSet.leftStickYDown.AddDefaultBinding(InputControlType.LeftStickDown);

        actionSet.rightStickXLeft.AddDefaultBinding(InputControlType.RightStickLeft);
        actionSet.rightStickXRight.AddDefaultBinding(InputControlType.RightStickRight);
        actionSet.rightStickYUp.AddDefaultBinding(InputControlType.RightStickUp);
        actionSet.rightStickYDown.AddDefaultBinding(InputControlType.RightStickDown);

        // Key.E is also bound to interact, so on keyboard one press reports both confirm and
        // interact.
        actionSet.confirm.AddDefaultBinding(Key.Return);
        actionSet.confirm.AddDefaultBinding(Key.E);
        actionSet.cancel.AddDefaultBinding(Key.Tab);
        actionSet.cancel.AddDefaultBinding(Key.Escape);
        // Chooses which face button confirms and which cancels; in either layout Action1 and
        // Action2 each go to exactly one of the two actions.
        if (!PlatformManager.IsButtonsConfirmAndCancelSwapped())
        {
            actionSet.cancel.AddDefaultBinding(InputControlType.Action2);
            actionSet.confirm.AddDefaultBinding(InputControlType.Action1);
        }
        else
        {
            actionSet.cancel.AddDefaultBinding(InputControlType.Action1);
            actionSet.confirm.AddDefaultBinding(InputControlType.Action2);
        }
        actionSet.selectPrevious.AddDefaultBinding(Key.LeftBracket);
        actionSet.selectPrevious.AddDefaultBinding(InputControlType.LeftBumper);

        actionSet.selectNext.AddDefaultBinding(Key.RightBracket);
        actionSet.selectNext.AddDefaultBinding(InputControlType.RightBumper);

        actionSet.jump.AddDefaultBinding(Key.Space);
        actionSet.jump.AddDefaultBinding(InputControlType.Action4);

        actionSet.crouch.AddDefaultBinding(Key.Control);
        actionSet.crouch.AddDefaultBinding(InputControlType.Action1);

        actionSet.kick.AddDefaultBinding(Key.Q);
        actionSet.kick.AddDefaultBinding(InputControlType.RightStickButton);

        actionSet.throwItem.AddDefaultBinding(Key.G);
        actionSet.throwItem.AddDefaultBinding(InputControlType.LeftStickButton);

        actionSet.interact.AddDefaultBinding(Key.E);
        actionSet.interact.AddDefaultBinding(InputControlType.Action3);

        actionSet.triggerFire.AddDefaultBinding(Mouse.LeftButton);
        actionSet.triggerFire.AddDefaultBinding(InputControlType.RightTrigger);
        actionSet.triggerAlt.AddDefaultBinding(Mouse.RightButton);
        actionSet.triggerAlt.AddDefaultBinding(InputControlType.LeftTrigger);

        // Points the UI input module at this set's actions; because each call makes a new set,
        // this must be repeated here or menus would keep reading the discarded one.
        MainCore.instance.incontrolInputModule.SubmitAction = actionSet.confirm;
        MainCore.instance.incontrolInputModule.CancelAction = actionSet.cancel;
        MainCore.instance.incontrolInputModule.MoveAction = actionSet.movement;

        // The loop below sets listen options only for this list; nonCustomizableActions gets none.
        customizablePlayerActions = new List<PlayerAction>() {
        actionSet.leftStickXLeft,
        actionSet.leftStickXRight,
        actionSet.leftStickYUp,
        actionSet.leftStickYDown,
        actionSet.crouch,
        actionSet.jump,
        actionSet.interact,
        actionSet.kick,
        actionSet.throwItem,
        actionSet.triggerFire,
        actionSet.triggerAlt
        };

        nonCustomizableActions = new List<PlayerAction>() {
        actionSet.confirm,
        actionSet.cancel,
        actionSet.rightStickXLeft,
        actionSet.rightStickXRight,
        actionSet.rightStickYUp,
        actionSet.rightStickYDown,
        actionSet.pause,
        actionSet.pauseNOT
        };

        // Caps each action's bindings per type at its default count: jump starts with Space and
        // Action4, so Count is 2 and up to 2 bindings of each type are allowed. A newly captured
        // binding that another action already uses is removed from that other action.
        for (int i = 0; i < customizablePlayerActions.Count; i++)
        {
            customizablePlayerActions[i].ListenOptions = new BindingListenOptions();
            customizablePlayerActions[i].ListenOptions.AllowDuplicateBindingsPerSet = true;
            customizablePlayerActions[i].ListenOptions.UnsetDuplicateBindingsOnSet = true;
            customizablePlayerActions[i].ListenOptions.MaxAllowedBindingsPerType = (uint)customizablePlayerActions[i].Bindings.Count;
        }
    }

    internal bool PressedSelectDown()
    {
        return actionSet.leftStickYDown.WasPressed;
    }

    internal bool PressedSelectUp()
    {
        return actionSet.leftStickYUp.WasPressed;
    }

    internal bool PressedCancel()
    {
        return actionSet.cancel.WasPressed;
    }

    internal bool PressedConfirm()
    {
        return actionSet.confirm.WasPressed;
    }

    internal bool JumpWasPressed()
    {
        
        return actionSet.jump.WasPressed;
    }

    internal bool DropWasPressed()
    {
        return actionSet.throwItem.WasPressed;
    }

    internal bool KickWasPressed()
    {
        // Also true on every frame the button is held, not only the first.
        return actionSet.kick.WasPressed || actionSet.kick.IsPressed;
    }

    internal bool SelectNextWasPressed()
    {
        return actionSet.selectNext.WasPressed;
    }

    internal bool SelectPreviousWasPressed()
    {
        return actionSet.selectPrevious.WasPressed;
    }

    public bool PauseWasPressed()
    {
        // MenuWasPressed and CommandWasPressed come from whichever device is active, independent
        // of this set's bindings.
        if (InputManager.ActiveDevice.MenuWasPressed || InputManager.ActiveDevice.CommandWasPressed || this.actionSet.pause.WasPressed)
        {
            if (!actionSet.pauseNOT.WasPressed)
            {
                return true;
            }
          
            
        }
        return false;
    }

    public Vector2 GetMovement()
    {
        return actionSet.movement.Vector;
    }

    public Vector2 GetLook()
    {

        // Stick deflection is scaled by unscaled frame time so it still moves when Time.timeScale
        // is 0: full deflection 1 at 0.0167 s per frame gives 200 × 0.0167 ≈ 3.3 per frame. Mouse
        // delta is added per frame, times 2.
        Vector2 val = actionSet.look.Value * 200 * Time.unscaledDeltaTime;

        val.x += Input.GetAxis("Mouse X") * 2f;
        val.y += Input.GetAxis("Mouse Y") * 2f;

        return val;
    }

    internal bool isAiming()
    {
        return false;
    }

    internal bool isInteractPressing()
    {
        return actionSet.interact.IsPressed;
    }

    internal bool isInteractReleased()
    {
        return actionSet.interact.WasReleased;
    }

    internal bool GetFireTrigger()
    {
        // Also reads the left mouse button directly, so it fires even if triggerFire was rebound
        // away from it.
        return actionSet.triggerFire.IsPressed || actionSet.triggerFire.WasPressed || Input.GetMouseButton(0);
    }

    internal bool GetFireAltTrigger()
    {
        return actionSet.triggerAlt.IsPressed || actionSet.triggerAlt.WasPressed || Input.GetMouseButton(1);
    }

    internal bool GetCrouchButton()
    {
        return actionSet.crouch.IsPressed;
    }

    internal bool IsKeyboard()
    {
        return isKeyboard;
    }

    /// <summary>
    /// True when the given binding equals any of cancel's current bindings.
    /// </summary>
    internal bool BindIsCancel(BindingSource binding)
    {
        foreach (var cancel in actionSet.cancel.Bindings)
        {
            if (cancel == binding)
            {
                return true;
            }
        }
        return false;
    }

    internal void UpdateInputMode()
    {
    }

    /// <summary>
    /// Expects interact's keyboard binding at index 0 and the gamepad one at index 1, the order
    /// InitInControl adds them; it reads PlayerSystem.player, not this instance.
    /// </summary>
    internal string GetInteractButtonString()
    {
        if (IsKeyboard())
        {
            return PlayerSystem.player.actionSet.interact.Bindings[0].Name.ToUpper();
        }
        return PlayerSystem.player.actionSet.interact.Bindings[1].Name.ToUpper();
    }

    /// <summary>
    /// Same index rule as above, applied to kick's bindings.
    /// </summary>
    internal string GetMeleeInteractButtonString()
    {
        if (IsKeyboard())
        {
            return PlayerSystem.player.actionSet.kick.Bindings[0].Name.ToUpper();
        }
        return PlayerSystem.player.actionSet.kick.Bindings[1].Name.ToUpper();
    }

    internal bool HeroWasPressed()
    {
        return actionSet.hero.WasPressed;
    }
}
