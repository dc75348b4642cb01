/*
 * A button that registers through the base class, hides itself on start, and only logs when
 * clicked.
 */
using UnityEngine;
using Unity;

namespace Controllers.Buttons
{
    public class RespawnBtn : CommonBtn
	{
		public AdsButton adsButton;
		protected override void OnStart()
		{
			Debug.Log ("OnStart()");
			base.OnStart ();
			Disable ();
			adsButton = GetComponent<AdsButton> ();
		}
		public override void OnClick ()
		{
			Debug.Log ("Click");
		}
	}
}
