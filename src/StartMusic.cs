using UnityEngine;

/// <summary>
/// Contains no behaviour; the Start method is empty.
/// </summary>
public class StartMusic : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{

	}

    

}
