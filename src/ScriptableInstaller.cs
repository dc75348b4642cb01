/*
 * Asset-based installer, created from the Installers menu, that binds its three assigned config
 * assets as single instances. Each injected PlayerConfig, StepmotherConfig or DifficultyConfig is
 * therefore that asset.
 */
using Config;
using Managers;
using UnityEngine;
using Zenject;

[CreateAssetMenu(fileName = "ScriptableInstaller", menuName = "Installers/Scriptable Installer")]
public class ScriptableInstaller : ScriptableObjectInstaller<ScriptableInstaller>
{
    [SerializeField] private PlayerConfig _playerConfig;
    
    [SerializeField] private StepmotherConfig _stepmotherConfig;

    [SerializeField] private DifficultyConfig _difficultyConfig;
    
    public override void InstallBindings()
    {
        Container.BindInstance(_playerConfig).AsSingle();
        Container.BindInstance(_stepmotherConfig).AsSingle();
        Container.BindInstance(_difficultyConfig).AsSingle();
    }
}
