using UnityEngine.SceneManagement;
using UnityEngine;

public class GameTitle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GameStart()
    {
        // The scene "Main" must be in the build's scene list.
        SceneManager.LoadScene("Main");
    }
}
