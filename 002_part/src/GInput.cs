/*
 * Gates click checks so that one successful click blocks further Clicked results until Clear has
 * run twice, and two clearance flags can block clicks outright. Both click methods set gotClicked
 * and a countdown of 2 on success; Clear counts the countdown down and drops gotClicked at zero.
 */
using UnityEngine;
using DG.Tweening;

public static class GInput {

    public static bool gotClicked = false;
    public static bool isClearance;
    public static bool topClearance;

    public static bool Clicked(string name)
    {
        if (gotClicked)
        {
            return false;
        }
        if (isClearance)
        {
            return false;
        }
        if (topClearance)
        {
            return false;
        }
		if (OT.Clicked (name)) 
		{
            gotClicked = true;
            frameLast = 2;
            return true;
		}
		return false;
    }

    public static bool ForceClicked(string name, bool topClear = false)
    {
        // ForceClicked ignores gotClicked and isClearance. It is blocked only while the countdown
        // is pending, and by topClearance unless topClear is true.
        if (frameLast != 0)
        {
            return false;
        }
        if (topClearance && !topClear)
        {
            return false;
        }
        if (OT.Clicked(name))
        {
            gotClicked = true;
            frameLast = 2;
            return true;
        }
        return false;
    }

    public static bool isClear()
    {
        if (isClearance || topClearance)
        {
            return true;
        }
        return false;
    }

    static int frameLast = 0;

    public static void Clear()
    {
        if (frameLast > 0)
        {
            frameLast--;
        }

        if (frameLast == 0)
        {
            gotClicked = false;
        }
    }

}
