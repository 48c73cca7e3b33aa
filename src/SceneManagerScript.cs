using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneManagerScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BeginGame()
    {
        // Scene index 1 in build settings; the game over restart loads the same one.
        SceneManager.LoadScene(1);
    }

    public void QuitGame()
    {
        // Has no effect in the editor.
        Application.Quit();
    }
}
