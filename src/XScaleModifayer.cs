/*
 * Rescales the object so its bounds width equals XMaxSize percent of the screen width. It does
 * this once in Awake and, unless calulateStartOnly is set, again every FixedUpdate.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {

	public bool scaleDownOnly;
	public bool calulateStartOnly;
	public float XMaxSize = 10f;
	
	void Awake() {
		
		Calculate();
	}
	void FixedUpdate () {
		
		if (!calulateStartOnly) 
			Calculate();
		
	}
	
	public void Calculate() {
		Rect objectBounds = PreviewScreenUtil.getObjectBounds(this.gameObject);
		
		// For example, an 800-pixel screen with XMaxSize 10 gives 80. Bounds 40 wide then scale by
		// 2, unless scaleDownOnly is set, which skips objects narrower than the limit.
		float maxWidth = Screen.width/100f * XMaxSize;
		if (objectBounds.width < maxWidth && scaleDownOnly) return;
		
		float scale = (maxWidth)/objectBounds.width;
		transform.localScale = transform.localScale*scale;
	}
}
