using UnityEngine;

/// <summary>
/// Component helper extensions.
/// </summary>
public static class ComponentExt
{
	/// <summary>
	/// Gets the component, adding it when missing and isAdd is set.
	/// </summary>
	/// <returns>The component.</returns>
	/// <param name="component">Component.</param>
	/// <param name="isAdd">If set to <c>true</c> add when missing.</param>
    public static T TryGetComponent<T>(this Component component, bool isAdd = true) where T : Component
    {
        T comp = component.GetComponent<T>();
        // With isAdd false this returns null when the component is missing, so callers must check.
        if (isAdd && comp == null)
        {
            comp = component.gameObject.AddComponent<T>();
        }
        return comp;
    }

	/// <summary>
	/// Removes the component if present.
	/// </summary>
	/// <param name="component">Component.</param>
    public static void TryRemoveComponent<T>(this Component component) where T : Component
    {
        T comp = component.GetComponent<T>();
        if (comp != null)
        {
            // Object.Destroy takes effect at the end of the frame, so GetComponent still finds the
            // component until then.
            Object.Destroy(comp);
        }
    }

    /// <summary>
    /// The component's RectTransform (UI objects have one in place of their Transform).
    /// </summary>
    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }
}
