using UnityEngine;

/// <summary>
/// Letter spacing for the Text on the same object, in units between characters; the renderer
/// applies it.
/// </summary>
public class TextSpaceing : MonoBehaviour
{
    public float _textSpacing;
}
