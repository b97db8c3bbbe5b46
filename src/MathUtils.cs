using UnityEngine;

/// <summary>
/// Wraps values into [0, b) even for negative input; for example -30 with b = 360 gives 330.
/// </summary>
public static class MathUtils {

    //returns the analogue to using the modulo operator in mathematics, where any negative numbers 
    //referring to places before 0 instead refer to order in a cyclical list of values from 0 to b.
    public static float UnsignedModulo(float a, float b)
    {
        // Values within 0.001 of zero snap to exactly 0.
        if (Mathf.Abs(a) < .001f)
        {
            return 0;
        }
        return ((a % b) + b) % b;
    }

    public static int UnsignedModulo(int a, int b)
    {
        return ((a % b) + b) % b;
    }
}
