/*
 * On Awake, loads the GameStart scene when IsLoadGame is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMain : MonoBehaviour
{
    public bool IsLoadGame;

    void Awake()
    {
        if (IsLoadGame)
        {
            SceneManager.LoadScene("GameStart");
        }
    }
}
