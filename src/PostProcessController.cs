/*
 * Turns the AmplifyColorBase on this object on only when the saved post-processing setting is
 * Enabled, and OnTrigger reapplies it.
 */
using UnityEngine;

public class PostProcessController : MonoBehaviour
{
	private void Start()
	{
		OnTrigger();
	}

	public void OnTrigger()
	{
		AmplifyColorBase ac = GetComponent<AmplifyColorBase>();
		ac.enabled = GameData.Instance.GetSettings().CurrentPostProcessing().ToBool();
	}	
}
