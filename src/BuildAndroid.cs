/*
 * Reads the device manufacturer and model from android.os.Build once, when the class is first
 * used; off Android the static constructor returns early and both stay null.
 */
using System;
using UnityEngine;

public class BuildAndroid
{
    public static String MODEL { get; set; }
    public static String MANUFACTURER { get; set; }

    static BuildAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        using (var clazz = new AndroidJavaClass("android.os.Build"))
        {
            MANUFACTURER = clazz.GetStatic<String>("MANUFACTURER");
            MODEL = clazz.GetStatic<String>("MODEL");
        }
    }
}
