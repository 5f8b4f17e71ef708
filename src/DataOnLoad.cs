/*
 * Static fields keep one UISettingsSaveData and one path string, readable and writable by any
 * code.
 */
using UnityEngine;

public static class DataOnLoad
{
    public static UISettingsSaveData data;
    public static string loadedPath;
}
