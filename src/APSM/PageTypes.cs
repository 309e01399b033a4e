namespace Norremex.APSM
{
    /// <summary>
    /// Main_PageNo values: the index into MainWindow's page array.
    /// </summary>
    public enum MainFramePage { Disclaimer = 0, Home = 1, Setup = 2 }

    /// <summary>
    /// Setup_PageNo values: the index into Setup_Page's page array.
    /// </summary>
    public enum Setup_FramePage { APSM = 0 }

    /// <summary>
    /// RadioCalibrate_Page.State values.
    /// </summary>
    public enum RADIOCALIBRATE_TYPE : byte { NOT_EXIST, NEED_CONNECT, CALIBRATE }
}
