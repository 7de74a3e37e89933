/*
 * Keeps the connection-lost overlay invisible at startup by zeroing its canvas group alpha on
 * wake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayConnectionLost : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup mContent;
    private bool mDisconnected = false;
    private float mDisconnectedTime;

	void Awake () 
    {
        mContent.alpha = 0.0f;
	}
}
