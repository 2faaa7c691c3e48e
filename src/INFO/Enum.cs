/*
 * Declares shared enums: message box types and results, a three by three grid of screen positions,
 * gender values, and, in the INFO namespace, item types and add-on states.
 */
using UnityEngine;

public enum MESSAGEBOX_RESULT { OK, YES, NO, };
public enum MESSAGEBOX_TYPE { OK, YESNO, };

public enum ScreenPosition
{
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight,
}

public enum GoogleGender 
{
    Unknown,
    Male,
    Female
}

namespace INFO
{
    public enum ITEM_TYPE
    {
        BATTERY,
        ENERGY,
        CELL,
        SCORE,
        POWER
    }

    public enum ADDON_STATE
    {
        UNKNOWN,
        LOCK,
        HAVE
    }
}
