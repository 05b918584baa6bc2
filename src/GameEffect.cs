using UnityEngine;

// A played effect object (EVE_EffectFly moves it to where it flies).
public class GameEffect : MonoBehaviour
{
}
