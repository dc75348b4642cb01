/*
 * Registers the floor scene's services in its container. Stepmother and Player are built when the
 * container starts, the detection and patrol points managers only when first requested, and one
 * ButtonManager is shared.
 */
using Controllers.Model;
using Managers;
using Zenject;

public class Floor1SceneInstaller : MonoInstaller<Floor1SceneInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<ITickable>().To<DetectPlayerManager>().AsSingle().Lazy();
        Container.Bind<ButtonManager>().AsSingle();
        Container.Bind<PatrolPointsManager>().AsSingle().Lazy();
        Container.Bind<Stepmother>().AsSingle().NonLazy();
        Container.Bind<Player>().AsSingle().NonLazy();
    }
}
