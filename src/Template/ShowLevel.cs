using UnityEngine;
using UnityEngine.UI;

namespace Template
{
	public class ShowLevel : MonoBehaviour 
	{
		private LevelController LevelController;
		private Text Level;

		// Use this for initialization
		void Start () 
		{
			Level = GetComponent<Text>();
			// Requires a LevelController in the scene; if there is none, the next line throws.
			LevelController = FindObjectOfType<LevelController>();
			Level.text = LevelController.CurrentLevel().ToString();
		}
		
		// Update is called once per frame
		void Update () 
		{
		}
	}
}
