/*
 * Starts one camera shake through the shared EZCameraShake CameraShaker, with magnitude, roughness
 * and fade times that can be tuned in the inspector. It then overrides the returned shake's
 * position and rotation influence.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeManager : MonoBehaviour
{
    public Vector3 posInfA = new Vector3(0.1f, 0.1f, 0);
    public Vector3 rotInfA = new Vector3(0.5f, 0.5f, 0);
    public float magnA = 1.5f;
    public float roughA = 8;
    public float fadeInA = .1f;
    public float fadeOutA = .5f;

    public void letsShakeCameraPlayerA()
    {
        var shake = CameraShaker.Instance.ShakeOnce(magnA, roughA, fadeInA, fadeOutA);
        shake.PositionInfluence = posInfA;
        shake.RotationInfluence = rotInfA;
    }
    
}
