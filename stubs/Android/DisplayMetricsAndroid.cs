// Stand-in for the DisplayMetricsAndroid JNI helper: a fixed 1920x1080 screen at 480 dpi (a phone, about 4.6 inches).
public static class DisplayMetricsAndroid
{
    public static int WidthPixels { get; } = 1920;
    public static int HeightPixels { get; } = 1080;
    public static float XDPI { get; } = 480f;
    public static float YDPI { get; } = 480f;
}
