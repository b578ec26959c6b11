/*
 * String extension that returns the enum member with exactly that name, or defaultValue when no
 * member matches.
 */
using System;
using UnityEngine;

public static class EnumHelper
{
    public static TEnum ToEnum<TEnum>(this string strEnumValue, TEnum defaultValue)
    {
        if(!Enum.IsDefined(typeof(TEnum), strEnumValue))
            return defaultValue;

        return (TEnum)Enum.Parse(typeof(TEnum), strEnumValue);
    }

}
