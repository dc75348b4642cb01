/*
 * Opens or closes the assigned door on click and, either way, makes the stepmother hear a noise at
 * the door's patrol position.
 */
using Unity;
using Zenject;
using Controllers;

namespace Unity
{
	public class DoorBtn : CommonBtn
	{
		public DoorScript _door { get; set; }
		[Inject]
		private PlayerController _playerController;
		[Inject]
		private StepmotherController _stepmotherController;


		protected override void OnStart() 
		{
			base.OnStart ();
			Disable ();
		}

		public override void OnClick()
		{			
			if (_door.IsOpen)
			{
				// This button never closes an open entrance door.
				if (!(_door is EnterenceController))
				{
					_door.CloseDoor();
				}
			}
			else
			{
				_door.OpenDoor(_playerController.transform.position);
			}
			
			_stepmotherController.HearSomeThingAt(_door.PatrolPosition);
		}
	}
}
