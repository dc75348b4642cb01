/*
 * Gives the menu scene's container its own single ButtonManager.
 */
using Managers;
using UnityEngine;
using Zenject;

namespace ZenjectInstallers
{
    public class MenuSceneInstaller : MonoInstaller<MenuSceneInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<ButtonManager>().AsSingle();
        }
    }
}
