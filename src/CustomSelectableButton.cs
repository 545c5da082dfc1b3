/*
 * A Button whose navigation can be forced, one direction at a time, to a chosen Selectable instead
 * of Unity's automatic search. When a direction's override flag is on, the chosen target is used
 * if it is active, enabled and interactable. Otherwise the search walks on from it in the same
 * direction until it finds a usable Selectable or reaches null.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomSelectableButton : Button {
    [SerializeField] private bool _overrideUp = false;
    [SerializeField] private Selectable _upSelectable = null;

    [SerializeField] private bool _overrideDown = false;
    [SerializeField] private Selectable _downSelectable = null;

    [SerializeField] private bool _overrideLeft = false;
    [SerializeField] private Selectable _leftSelectable = null;

    [SerializeField] private bool _overrideRight = false;
    [SerializeField] private Selectable _rightSelectable = null;

    public override Selectable FindSelectableOnUp() {
        if (_overrideUp) {
            Selectable result = _upSelectable;
            // Each step asks the current candidate for its own neighbour in that direction, so a
            // run of disabled or hidden buttons is skipped. An unset target, or a walk that ends
            // in null, returns null, which leaves focus where it is.
            while(result != null && !(result.isActiveAndEnabled && result.interactable)) {
                result = result.FindSelectableOnUp();
            }
            return result;
        }
        // With the flag off, the Navigation settings inherited from Selectable decide.
        return base.FindSelectableOnUp();
    }

    public override Selectable FindSelectableOnDown() {
        if (_overrideDown) {
            Selectable result = _downSelectable;
            while (result != null && !(result.isActiveAndEnabled && result.interactable)) {
                result = result.FindSelectableOnDown();
            }
            return result;
        }
        return base.FindSelectableOnDown();
    }

    public override Selectable FindSelectableOnLeft() {
        if (_overrideLeft) {
            Selectable result = _leftSelectable;
            while (result != null && !(result.isActiveAndEnabled && result.interactable)) {
                result = result.FindSelectableOnLeft();
            }
            return result;
        }
        return base.FindSelectableOnLeft();
    }

    public override Selectable FindSelectableOnRight() {
        if (_overrideRight) {
            Selectable result = _rightSelectable;
            while (result != null && !(result.isActiveAndEnabled && result.interactable)) {
                result = result.FindSelectableOnRight();
            }
            return result;
        }
        return base.FindSelectableOnRight();
    }
}
