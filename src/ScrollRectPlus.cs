using UnityEngine;

/// <summary>
/// Marker on the daily-dungeon item scroll; DailyFuBenView looks it up but uses nothing on it.
/// </summary>
public class ScrollRectPlus : MonoBehaviour
{
}
