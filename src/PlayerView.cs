/*
 * Holds the Image slots of one player figure, which PlayerViewChanger fills with outfit sprites.
 */
using UnityEngine.UI;

using UnityEngine;



public class PlayerView : MonoBehaviour
{
	public Image FarPlech;
	public Image FarPredplech;
	public Image FarBedro;
	public Image FarStopa;
	public Image Telo;
	public Image NearStopa;
	public Image NearBedro;
	public Image Head;
	public Image Hat;
	public Image NearPlecho;
	public Image NearPredplech;
	    
}
