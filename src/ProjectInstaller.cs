/*
 * Binds both persist managers by id: one global manager for the project, and a scene manager
 * obtained from ScenePersistManager.Create on every resolve.
 */
using UnityEngine;
using Zenject;
using Managers;

public class ProjectInstaller : MonoInstaller<ProjectInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<IPersistManager>().WithId("GlobalPersistManager").To<GlobalPersistManager>().AsSingle();
        Container.Bind<IPersistManager>().WithId("ScenePersistManager").To<ScenePersistManager>()
            .FromMethod(ScenePersistManager.Create).AsTransient();
    }
}
