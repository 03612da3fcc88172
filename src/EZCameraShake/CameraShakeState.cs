namespace EZCameraShake
{
    /// <summary>
    /// A CameraShake instance can be in any one of several states:
    /// FadingIn,   (Magnitude and roughness will be increasing from 0.0 towards their defined values).
    /// FadingOut,  (Magnitude and roughness will be decreasing from their defined values towards 0.0).
    /// Sustained,  (Magnitude and roughness stay constant at their defined values).
    /// Inactive,   (This CameraShake instance is no longer contributing to shakes. It may be reactivated again later.)
    /// </summary>
    public enum CameraShakeState { FadingIn, FadingOut, Sustained, Inactive }
}
