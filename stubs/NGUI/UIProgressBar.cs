// Stand-in for NGUI: UIProgressBar, a 0..1 value (the bar is not drawn).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public float value = 1f;
}
