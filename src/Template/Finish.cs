/*
 * Shows the end-of-match panel: ShowFinish stores the result, opens the DefaultPanel that
 * RequireComponent guarantees on this object, and prints the coin change; RestartScene reloads the
 * active scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


namespace Template {
    [RequireComponent(typeof(DefaultPanel))]
    public class Finish : MonoBehaviour {

        public bool Success;
        [SerializeField] Text goldAdded;

        public void ShowFinish(bool success, int goldChange)
        {
            Success = success;
            GetComponent<DefaultPanel>().OpenPanel();
            goldAdded.text = goldChange.ToString();

            if (success)
            {

            }
        }

        void RestartScene() {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
