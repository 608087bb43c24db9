using UnityEngine;
using UnityEngine.UI;

public class ToggleSpriteChanger : MonoBehaviour {

    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private Image swappingImage;

    // Start is called before the first frame update
    void Start()
    {
        // Matches the image to the toggle's current state before any change is made.
        swappingImage.enabled = !toggle.isOn;
        toggle.onValueChanged.AddListener((bool isOn) => {
            swappingImage.enabled = !isOn;
        });
    }
}
