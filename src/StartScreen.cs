/*
 * Menu buttons: StartGame loads scene "1" through a zero-delay Invoke of Loader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScreen : MonoBehaviour
{
    SceneManager sm;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartGame()
    {
        Invoke("Loader", 0f);
    }

    void Loader()
    {
        SceneManager.LoadScene("1");
    }

    public void Quit()
    {
        // Has no effect inside the editor.
        Application.Quit();
    }
}
