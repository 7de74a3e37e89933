/*
 * Shows the current, minimum, maximum and average frame rates from FPSCalculator in a Text.
 * However, Start destroys its own GameObject, so the counter does not stay in any scene.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UnityStandardAssets.Utility
{
    [RequireComponent(typeof(Text))]
    public class FPSCounter : MonoBehaviour
    {
        private const bool mVisible = false;
        private Text mText;
        private int mLastFPS = -1;

        private void Start()
        {
            // Destroy takes effect at the end of the frame and removes this counter together with
            // its GameObject.
            UnityEngine.Object.Destroy(base.gameObject);
        }

        private void Update()
        {
            int currentIntFPS = FPSCalculator.Instance.GetCurrentIntFPS();
            // The text is rebuilt only when the integer FPS changes. Min, max and average are
            // rounded to whole numbers.
            if (currentIntFPS != this.mLastFPS)
            {
                this.mLastFPS = currentIntFPS;
                float sceneMinFPS = FPSCalculator.Instance.GetSceneMinFPS();
                float sceneMaxFPS = FPSCalculator.Instance.GetSceneMaxFPS();
                float sceneAverageFPS = FPSCalculator.Instance.GetSceneAverageFPS();
                this.mText.text = string.Format("fps:{0} min:{1} max:{2} avg:{3}", new object[] { currentIntFPS, Mathf.RoundToInt(sceneMinFPS), Mathf.RoundToInt(sceneMaxFPS), Mathf.RoundToInt(sceneAverageFPS) });
            }
        }
    }
}
