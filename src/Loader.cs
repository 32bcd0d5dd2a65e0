/*
 * On Awake, creates a new instance of each of the two assigned objects, gameManager first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour {

    public GameObject gameManager;
    public GameObject soundManager;

    void Awake()
    {
        Instantiate(gameManager);
        Instantiate(soundManager);
    }
}
