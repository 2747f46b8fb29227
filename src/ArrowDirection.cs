using UnityEngine;

/// <summary>
/// The direction arrow; the HUD only holds a reference to it.
/// </summary>
public class ArrowDirection : MonoBehaviour
{
}
