/*
 * Declares an empty public class with no members.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIABIos
{
}
