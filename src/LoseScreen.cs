using UnityEngine;
using UnityEngine.SceneManagement;

public class LoseScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The scene name must match one in the build settings.
    /// </summary>
    public void MainMenu()
    {
        SceneManager.LoadScene("Menu");
    }
}
