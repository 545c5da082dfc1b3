/*
 * Collects lines through AddMessage and draws them on each OnGUI call as one label spanning from
 * Position to the bottom-right corner of the screen. Lines are never cleared.
 */
using System;
using UnityEngine;

public class DebugMonitor : MonoBehaviour {
    //#######################
    //## MEMBERS
    //#######################
    private string _text;
    public Vector2 Position = new Vector2(20, 20);

    //#######################
    //## UNITY FUNCTIONS
    //#######################

    public void AddMessage(string text) {
        _text += text + System.Environment.NewLine;
    }

    void OnGUI() {
        GUI.Label(new Rect(Position.x, Position.y, Screen.width - Position.x, Screen.height - Position.y), _text);
    }    
}
