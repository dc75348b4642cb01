/*
 * Restarts play by clearing the game-over flag, marking the game as just started, resetting both
 * persistence contexts, restoring normal time and loading the fixed scene named in
 * _sceneNameToLoad.
 */
using Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Managers;
using Misc;

namespace Controllers.Buttons
{
    public class RestartBtn : CommonBtn
    {
		[Inject(Id = "GlobalPersistManager")]
		private IPersistManager _globalPersistManager;
        [Inject(Id = "ScenePersistManager")]
        private IPersistManager _scenePersistManager;
        private string _sceneNameToLoad = "Garden";

		protected override void OnStart()
		{
			base.OnStart ();
			Disable ();
		}

		public override void OnClick()
		{
            GlobalVariables.GameEnded = false;
            GlobalVariables.GameJustStarted = true;

            _globalPersistManager.ResetContext();
            _scenePersistManager.ResetContext();
            
            // Needed because a pause may have left timeScale at 0.
            Time.timeScale = 1;
            SceneManager.LoadScene(_sceneNameToLoad);
        }
    }
}
