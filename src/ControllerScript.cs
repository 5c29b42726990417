using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu buttons load scenes by build index: 0 is the menu, 1 the game, 2 the credits.
/// </summary>
public class ControllerScript : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartGame() {
        SceneManager.LoadSceneAsync(1);
    }


    public void GoToCredits() {
        SceneManager.LoadSceneAsync(2);
    }

    public void GoBack(){
    	SceneManager.LoadSceneAsync(0);
    }

    public void Quit() {
        Application.Quit();
    }
    
}
