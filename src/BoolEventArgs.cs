/*
 * Event arguments that carry one bool, set through the constructor.
 */
using System;

public class BoolEventArgs : EventArgs
{
    public bool Value;

    public BoolEventArgs(bool b)
    {
        Value = b;
    }
}
