/*
 * Holds a target capture resolution, builds a timestamped PNG path in a screenshots folder under
 * the application's data path, and raises a flag when a shot is requested.
 */
using UnityEngine;
using System;

public class HiResScreenShots : MonoBehaviour
    {
    public int resWidth = 7680;
    public int resHeight = 4320;
    private bool takeHiResShot = false;
    public static string ScreenShotName(int width, int height)
        {
        return string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png",
                             Application.dataPath,
                            width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        }
    public void TakeHiResShot()
        {
        takeHiResShot = true;
        }
    }
