using UnityEngine;

/// <summary>The behaviour a guide list row (GonglueGuideItem) is built on.</summary>
public class FenraTix : MonoBehaviour
{
}
