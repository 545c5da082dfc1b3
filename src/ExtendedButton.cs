/*
 * A Button that, on a left-button press, also raises onDown, plays the shared button sound when
 * interactable, and shrinks to 85% scale. OnPointerUp restores the scale saved at the press, so
 * the two events must come in pairs.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("⧫ Valrotra Lab ⧫/ExtendedButton")]
public class ExtendedButton : Button {
    [SerializeField] private ButtonDownEvent _onDown = new ButtonDownEvent();
    private Vector3 _normalScale;
    //#######################
    //## CONSTRUCTORS
    //#######################
    protected ExtendedButton() { }

    //#######################
    //## UNITY FUNCTIONS
    //#######################
    protected override void Awake() {
        base.Awake();
    }

    //#######################
    //## MEMBERS
    //#######################
    [Serializable]
    public class ButtonDownEvent : UnityEvent { }

    //#######################
    //## METHODS
    //#######################

    public override void OnPointerDown(PointerEventData eventData) {
        base.OnPointerDown(eventData);
        // Other mouse buttons still get base handling but skip the event, the sound and the
        // shrink.
        if (eventData.button != PointerEventData.InputButton.Left) {
            return;
        }
        // This fires whether or not the button is interactable. Only the sound checks that.
        _onDown.Invoke();

        if (interactable) {
            PersistenceManager.SoundManager.PlayButtonSound();
        }

        //Squish animation
        _normalScale = transform.localScale;
        // Example: a scale of (1, 1, 1) becomes (0.85, 0.85, 0.85) until release.
        transform.localScale = _normalScale * 0.85f;
    }

    public override void OnPointerUp(PointerEventData eventData) {
        base.OnPointerUp(eventData);
        if (eventData.button != PointerEventData.InputButton.Left) {
            return;
        }
        //Squish animation
        transform.localScale = _normalScale;
    }

    //#######################
    //## PROPERTIES
    //#######################

    public ButtonDownEvent onDown {
        get { return _onDown; }
        set { _onDown = value; }
    }
    //---
}
