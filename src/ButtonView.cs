using UnityEngine;

/// <summary>
/// The open state of an expandable list button: 0 closed, 2 open, -1 nothing under it to open.
/// OnClick flips a closed button open and an open one closed.
/// </summary>
public class ButtonView : MonoBehaviour
{
    public int State;

    public void OnClick()
    {
        if (State == 0)
        {
            State = 2;
        }
        else if (State == 2)
        {
            State = 0;
        }
    }
}
