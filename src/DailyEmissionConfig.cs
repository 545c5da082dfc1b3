/*
 * Serializable settings for one day of walker emission: a delay, a walker count and the interval
 * between walkers, plus each walker's money, debt capacity and speed. ToString gives them on one
 * line for logs.
 */
using System;



using UnityEngine;

[Serializable]
public class DailyEmissionConfig
{
    public float Delay;
    public int NbWalkers;
    public float Interval;
    public int WalkerMoney;
    public int WalkerDebtCapacity;
    public float WalkerSpeed;

    public override string ToString()
    {
        return "Interval:" + Interval
            + " WalkerSpeed:" + WalkerSpeed
            + " NbWalkers:" + NbWalkers
            + " WalkerMoney:" + WalkerMoney
            + " WalkerDebtCapacity:" + WalkerDebtCapacity
            + " Delay:" + Delay;
    }
}
