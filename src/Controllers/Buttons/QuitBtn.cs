/*
 * Quits the application when its button is clicked.
 */
using Zenject;
using Managers;
using Controllers.Inputs;
using Unity;
using UnityEngine;

namespace Controllers.Buttons
{
    public class QuitBtn : CommonBtn
	{
		public override void OnClick()
		{
			Application.Quit ();
		}
	}
}
