using System;
using UnityEngine;

/// <summary>
/// Guards for values written into save strings. Each returns the value to write: a number is
/// kept inside its allowed range (a value outside it is logged and clamped), an enum value must
/// be a declared one, an item ref must not be null. Most work as extension methods too, as in
/// "ID.CheckedAmount(0, int.MaxValue, ...)".
/// </summary>
public static class Checkers
{
    public static int CheckedAmount(this int amount)
    {
        return CheckedAmount(amount, 0, int.MaxValue, string.Empty);
    }

    public static int CheckedAmount(this int amount, int min, int max, string description)
    {
        if (amount < min)
        {
            Debug.LogError("Checkers: " + description + " " + amount + " is below " + min + "; " + min + " is written.");
            return min;
        }

        if (amount > max)
        {
            Debug.LogError("Checkers: " + description + " " + amount + " is above " + max + "; " + max + " is written.");
            return max;
        }

        return amount;
    }

    public static long CheckedAmount(this long amount, long min, long max, string description)
    {
        if (amount < min)
        {
            Debug.LogError("Checkers: " + description + " " + amount + " is below " + min + "; " + min + " is written.");
            return min;
        }

        if (amount > max)
        {
            Debug.LogError("Checkers: " + description + " " + amount + " is above " + max + "; " + max + " is written.");
            return max;
        }

        return amount;
    }

    /// <summary>
    /// A NaN is logged and replaced by min.
    /// </summary>
    public static float CheckedAmount(this float amount, float min, float max, string description)
    {
        if (float.IsNaN(amount))
        {
            Debug.LogError("Checkers: " + description + " is not a number; " + min + " is written.");
            return min;
        }

        if (amount < min)
        {
            Debug.LogError("Checkers: " + description + " " + amount + " is below " + min + "; " + min + " is written.");
            return min;
        }

        if (amount > max)
        {
            Debug.LogError("Checkers: " + description + " " + amount + " is above " + max + "; " + max + " is written.");
            return max;
        }

        return amount;
    }

    public static bool CheckedBool(this bool value)
    {
        return value;
    }

    public static bool CheckedBool(this bool value, string description)
    {
        return value;
    }

    /// <summary>
    /// A value that is not declared in its enum is logged and replaced by the enum's first
    /// declared value, so the name written can be parsed back.
    /// </summary>
    public static T CheckedEnumValue<T>(this T value) where T : struct, Enum
    {
        if (Enum.IsDefined(typeof(T), value))
        {
            return value;
        }

        Array values = Enum.GetValues(typeof(T));
        T replacement = values.Length > 0 ? (T)values.GetValue(0) : default(T);
        Debug.LogError("Checkers: " + Convert.ToInt64(value) + " is not a " + typeof(T).Name + "; " + replacement + " is written.");
        return replacement;
    }

    /// <summary>
    /// The item ref in its string form; a null ref is logged and written as an empty string.
    /// </summary>
    public static string CheckedMedicine(MedicineRef medicine, string description = "")
    {
        if ((object)medicine == null)
        {
            Debug.LogError("Checkers: missing item " + description);
            return string.Empty;
        }

        return medicine.ToString();
    }

    /// <summary>
    /// The status of a patient; an undeclared status is logged and replaced as in
    /// CheckedEnumValue.
    /// </summary>
    public static T CheckedHospitalPatientStatus<T>(T status, string patientName) where T : struct, Enum
    {
        if (!Enum.IsDefined(typeof(T), status))
        {
            Debug.LogError("Checkers: patient " + patientName + " has an unknown status " + Convert.ToInt64(status));
        }

        return CheckedEnumValue(status);
    }

    /// <summary>
    /// The save string of a patient's current state (for example "WS!x,y"); empty when the
    /// patient has no state that saves.
    /// </summary>
    public static string CheckedHospitalPatientState(object state)
    {
        Hospital.HospitalPatientMainState patientState = state as Hospital.HospitalPatientMainState;
        if (patientState == null)
        {
            if (state != null)
            {
                Debug.LogError("Checkers: patient state " + state.GetType().Name + " cannot be saved.");
            }

            return string.Empty;
        }

        return patientState.SaveToString() ?? string.Empty;
    }

    /// <summary>
    /// The look of a patient as saved; an empty one is logged.
    /// </summary>
    public static string CheckedPatientBIO(string bio, string patientName)
    {
        if (string.IsNullOrEmpty(bio))
        {
            Debug.LogError("Checkers: patient " + patientName + " has no BIO.");
            return string.Empty;
        }

        return bio;
    }
}
