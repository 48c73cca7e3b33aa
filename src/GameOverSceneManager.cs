using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverSceneManager : MonoBehaviour
{
    public Text scoreText;
    // Start is called before the first frame update
    void Start()
    {
        // Reads the static score kept from the game scene.
        scoreText.text = "SCORE: " + PlayerController.score;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.R))
        {
            // Scene index 1 in the build settings, the same scene the title menu loads.
            SceneManager.LoadScene(1);
        }
    }
}
