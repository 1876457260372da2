/*
 * Maps the screen's height-to-width ratio to one of four DPI buckets, then serves the matching
 * canvas reference resolution and orthographic camera size. SetDPI must run first; until it does,
 * DPI keeps the enum's default and both getters answer for that bucket.
 */
using System;
using UnityEngine;

//提供給UI跟遊戲物件用的
public class DpiData {
    public static DPI DPI;

    static float
        Check_16_10 = 1.6f,
        Check_4_3 = 1.33f,
        Check_18_9 = 2f;

    //數值必須跟Canvas Scaler相同

    static Vector2 
        ScreenSize_16_9 = new Vector2(1080, 1920),
        ScreenSize_16_10 = new Vector2(1200, 1920),
        ScreenSize_4_3 = new Vector2(1440, 1920),
        ScreenSize_18_9 = new Vector2(1150, 2300);

    static float 
        CameraSize_16_9 = 9.6f,
        CameraSize_16_10 = 9.6f,
        CameraSize_4_3 = 9.6f,
        CameraSize_18_9 = 11.5f;

    public static void SetDPI() {
        // Height over width, rounded to two decimals. For example, 1920x1080 gives 1.78 and
        // becomes 16:9, and 2048x1536 gives 1.33 and matches 4:3. Likewise, 1920x1200 gives 1.6,
        // and 2960x1440 gives 2.06, which counts as 18:9.
        float height = (float)Math.Round((float)Screen.height / Screen.width, 2);

        // Only 18:9 uses a threshold. 4:3 and 16:10 need the rounded ratio to equal their value
        // exactly, so a ratio such as 1.5 ends up as 16:9.
        if (height >= Check_18_9) {
            DPI = global::DPI.DPI_18_9;
        } else if (height == Check_4_3) {
            DPI = global::DPI.DPI_4_3;
        } else if (height == Check_16_10) {
            DPI = global::DPI.DPI_16_10;
        } else {
            DPI = global::DPI.DPI_16_9;
        }
    }

    public static Vector2 ScreenSize()
    {
        switch (DPI) {
            case global::DPI.DPI_16_9: return ScreenSize_16_9;
            case global::DPI.DPI_16_10: return ScreenSize_16_10;
            case global::DPI.DPI_4_3: return ScreenSize_4_3;
            case global::DPI.DPI_18_9:  return ScreenSize_18_9;
            default: return ScreenSize_16_9;
        }
    }

    public static float CameraSize(){
        switch (DPI) {
            case global::DPI.DPI_16_9: return CameraSize_16_9;
            case global::DPI.DPI_16_10: return CameraSize_16_10;
            case global::DPI.DPI_4_3: return CameraSize_4_3;
            case global::DPI.DPI_18_9: return CameraSize_18_9;
            default: return CameraSize_16_9;
        }
    }
}
