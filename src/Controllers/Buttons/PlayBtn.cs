/*
 * Starts a new game: a click clears the game-over flag, marks the game as just started, resets
 * both injected persistence contexts, restores normal time and loads the scene after the current
 * one in build order.
 */
using Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Managers;
using Misc;

namespace Controllers.Buttons
{
    public class PlayBtn : CommonBtn
    {
        [Inject(Id = "GlobalPersistManager")]
        private IPersistManager _globalPersistManager;
        [Inject(Id = "ScenePersistManager")]
        private IPersistManager _scenePersistManager;
        [Inject]
        private PlayerConfig _playerConfig;
        

        public void SetCameraRotationSpeed(float speed)
        {
            _playerConfig.CameraRotationSpeed = speed;
        }

        protected override void OnStart()
        {
            ButtonManager.Add(this, true);
        }

        public override void OnClick()
        {
            base.OnClick();

            GlobalVariables.GameEnded = false;
            GlobalVariables.GameJustStarted = true;

            _globalPersistManager.ResetContext();
            _scenePersistManager.ResetContext();
            
            Time.timeScale = 1;
            // The next build index must exist; for example, from build index 0 this loads scene 1.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
