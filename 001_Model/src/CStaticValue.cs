/// <summary>
/// Values shared between the scripts at run time.
/// </summary>
public static class CStaticValue {

    public static string URL;
    public static string State;
    public static string PicturePath;
    public static string QRPicPath;
    public static int readInTime;
}
