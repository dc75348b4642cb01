using System.Collections.Generic;
using Misc;
using Unity;
using Unity.ActionObjects;
using UnityEngine;

namespace Controllers
{
    /// <summary>
    /// The cage opens once every lock and the code lock are open; the cutscene then plays and its end
    /// loads the ending scene.
    /// </summary>
    public class CageDoorController : MonoBehaviour, IAnimSceneConfirmable
    {
        [SerializeField] private List<LockController> _locks;
        [SerializeField] private CodeLock _codeLock;
        [SerializeField] private DoorScript _door;
        [SerializeField] private AnimScene _animScene;
        [SerializeField] private ShowComixEnd _showComixEnd;
        [SerializeField] private string _endSceneName;

        private bool _isOpened;

        public void CheckForLocksOpening()
        {
            if (_isOpened) { return; }
            foreach (var lockController in _locks)
            {
                if (!lockController._isOpen) { return; }
            }
            if (_codeLock != null && !_codeLock.isOpen) { return; }

            _isOpened = true;
            _door.OpenDoor(transform.position);
            _animScene.PlayAnim(this);
        }

        public void OnAnimSceneAction()
        {
            GlobalVariables.GameEnded = true;
            _showComixEnd.JumpToScene(_endSceneName);
        }
    }
}
