/*
 * Makes the canvas scaler match width on screens no wider than the reference aspect, and height
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(CanvasScaler))]
public class BCanvasController : MonoBehaviour
{
	private void Awake()
	{
		CanvasScaler cs = GetComponent<CanvasScaler>();
		if( (float)Screen.width / Screen.height <= cs.referenceResolution.x / cs.referenceResolution.y )
			cs.matchWidthOrHeight = 0.0f;
		else
			cs.matchWidthOrHeight = 1.0f;
	}
}
