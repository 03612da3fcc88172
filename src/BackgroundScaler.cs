/*
 * Scales the object up uniformly from its starting scale when the screen is wider than 9:16
 * portrait, rechecking every frame except during the bonus reward state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundScaler : MonoBehaviour {
  private Vector3 startScale;

  void Start() {
    startScale = gameObject.transform.localScale;
    scaleBg();
  }

  void Update() {
    if (GameStatesManager.instance != null &&
        GameStatesManager.instance.currentGameState ==
            GameState.BonusReward)
      return;

    scaleBg();
  }

  public void scaleBg() {
    float aspectRatio = (float)Screen.height / (float)Screen.width;
    float maxAspectRatio = (16f / 9f);

    if (aspectRatio < maxAspectRatio) {
      // Example: a 1536×2048 screen gives a ratio of 1.333, so the factor is 1.778/1.333 ≈ 1.33.
      float aspectRatioFactor = maxAspectRatio / aspectRatio;

      gameObject.transform.localScale =
          new Vector3((startScale.x) * aspectRatioFactor,
                      (startScale.y) * aspectRatioFactor,
                      (startScale.z) * aspectRatioFactor);
    }
  }
}
