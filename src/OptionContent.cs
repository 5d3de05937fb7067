using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ControllersNamespace;

/// <summary>
/// Holds the inspector references for the options panel.
/// </summary>
public class OptionContent : MonoBehaviour {

    public Text[] menu;
    /// <summary>
    /// Arrows are in separate arrays; each index pairs with the menu entry of the same Options row id.
    /// </summary>
    public GameObject[] leftArrow;
    public GameObject[] rightArrow;
    public Text[] rumbleValues;

    public Text[] LanguageValues;

    [Header("Slider")]
    public Transform soundslider;
    public Transform musicslider;

    [Header("Color")]
    public GameObject[] soundSliderColor;
    public GameObject[] musicSliderColor;


    public Transform optionFrame;
    public Text resolutionText;
    public Text fullscreenText;

    public Text arablanguage;
}
