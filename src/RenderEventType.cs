/// <summary>
/// Render-events are sent on a command buffer. Which type of event is defined by the RenderEventType enumeration.
/// </summary>
public enum RenderEventType
{
    /// <summary>
    /// Explicit codes, since the render thread gets only the raw integer; keep each fixed,
    /// consecutive 0x400 to 0x410.
    /// </summary>
    InitRenderThread = 0x400,
    Pause = 0x401,
    Resume = 0x402,
    LeftEyeEndFrame = 0x403,
    RightEyeEndFrame = 0x404,
    TimeWarp = 0x405,
    ResetVrModeParms = 0x406,
    ShutdownRenderThread = 0x407,
    BeginEye = 0x408,
    EndEye = 0x409,
    BoundaryRenderLeft = 0x40A,
    BoundaryRenderRight = 0x40B,
    BothEyeEndFrame = 0x40C,
    CameraFrameLeft = 0x40D,
    CameraFrameRight = 0x40E,
    StartCameraFrame = 0x40F,
    StopCameraFrame = 0x410,
}
