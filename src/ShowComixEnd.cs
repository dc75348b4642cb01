/*
 * Loads the scene whose name is passed in, for example from a UI event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowComixEnd : MonoBehaviour
{
    public void JumpToScene(string sceneName) {
        SceneManager.LoadScene(sceneName);
    }
}
