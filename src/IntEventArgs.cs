/*
 * Event arguments carrying one integer value to handlers.
 */
using System;

public class IntEventArgs : EventArgs
{
    public int Value;

    public IntEventArgs(int i)
    {
        Value = i;
    }
}
