/*
 * Callback delegate types for clicks, items and parsed text sections, plus an enum of ghost action
 * names.
 */
using UnityEngine;

public delegate void CallBack();

public delegate void CallBackWithItem(ItemControl IC);

public delegate void SaveDataCallBack(string[] Strs);

public enum GhostAction
{
    floatfly,
    walk,
    hula,
    fly,
    count,
    angry,
    appear,
    cry,
    cute,
    fly2,
    flyaway,
    forwardloop,
    touchface,
    jump,
    touchface2,
    roll,
    wave,
    hello,
}
