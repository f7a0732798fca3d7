/*
 * Names the calibration modes: calibrate, verify, before, after, input, default.
 */
namespace Calibration
{
    public enum CaliType
    {
        Calibrate,
        Verify,
        Before,
        After,
        Input,
        Default,
    }
}
