/*
 * Tests an integer against two enum flag masks: every bit of required must be set, and every bit
 * of absent must be clear.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class FueUtils
{
    public static bool CheckFUEFlags<T>(int val, T required, T absent) where T : struct
    {
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("T must be an enumerated type");
        }
        var enumVal = (T)(val as object);
        int needed = Convert.ToInt32(required);
        int isSet = Convert.ToInt32(enumVal);
        int notNeeded = Convert.ToInt32(absent);
        // Example: val 5 (bits 101), required 1 and absent 2. 5 & 1 is 1, and ~5 & 2 is 2, so the
        // method returns true.
        if ((isSet & needed) != needed || (~isSet & notNeeded) != notNeeded)
        {
            return false;
        }
        return true;
    }
}
