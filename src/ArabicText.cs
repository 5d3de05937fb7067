using UnityEngine;

/// <summary>
/// Marks a Text that holds Arabic; the scripts only look it up.
/// </summary>
public class ArabicText : MonoBehaviour
{
}
