/*
 * Clips child particle effects to the rectangle of a UI mask. On start it converts the mask's
 * position into the canvas's local space and builds the mask's left, bottom, right and top bounds
 * from it. It then scales those bounds and writes them into the shared material of each child
 * particle system, where a shader reads them as _MinX, _MinY, _MaxX and _MaxY.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Sprites;
/************************
 * 2016/4/12
 * 需求:光能量在個個容器中的遮罩問題
 * ***********************/
public class MyMask : Mask {
	protected override void Start ()
	{
		base.Start ();
		int width = Screen.width;
		int heigh = Screen.height;
		Canvas canvas = GameObject.Find ("FantasyLobby").GetComponent<Canvas> ();
		CanvasScaler cs = canvas.gameObject.GetComponent<CanvasScaler> ();
		float rx = cs.referenceResolution.x;
		float ry = cs.referenceResolution.y;
		float s = rx/ ry;
		float t = (float)width / (float)heigh;
		float customerDefinedScaleRatio = 1.0f;
		// The ratio rises above 1 only when the reference aspect is wider than the screen's: a
		// 1920x1080 reference (1.78) on a 1024x768 screen (1.33) gives 1.33.
		if (s > t) {
			customerDefinedScaleRatio = s/t;
		}
		Vector2 v;
		// The bounds are set only if the conversion succeeds; otherwise the materials keep their
		// previous values.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, transform.position,
			canvas.GetComponent<Camera>(), out v))//fromCameragetspositionofmask,Cameradefinedonce
		{
			ParticleSystem[] parts = transform.GetComponentsInChildren<ParticleSystem>();//find attacked particlesystem
			RectTransform rect = transform as RectTransform;
			float x, y, xmax, ymax;
			// rect.rect.x is the left edge's offset from the pivot, so adding it to the converted
			// point gives the left edge; rect.x -50 and v.x 200 give 150.
			x= rect.rect.x+v.x;//getthemaskleft&top&width&height
			y= rect.rect.y+ v.y;
			xmax=x+ rect.rect.width;
			ymax=y+ rect.rect.height;
			foreach (var item in parts)//passparameterstoshader
			{
				// Each bound is divided by 100 and then by the ratio, so 150 becomes 1.5 and then
				// about 1.125; because sharedMaterial is used, every renderer sharing that
				// material gets the same bounds.
				item.GetComponent<Renderer>().sharedMaterial.SetFloat("_MinX", x/100.0f/customerDefinedScaleRatio);
				item.GetComponent<Renderer>().sharedMaterial.SetFloat("_MinY", y / 100.0f/customerDefinedScaleRatio);
				item.GetComponent<Renderer>().sharedMaterial.SetFloat("_MaxX", xmax / 100.0f/customerDefinedScaleRatio);
				item.GetComponent<Renderer>().sharedMaterial.SetFloat("_MaxY", ymax/100.0f/customerDefinedScaleRatio);
			}
		}
	}

}
