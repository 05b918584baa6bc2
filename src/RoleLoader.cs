using System.Collections.Generic;

/// <summary>
/// Loads role models; ReadList holds the model paths read in the current scene.
/// </summary>
public class RoleLoader
{
    public static List<string> ReadList = new List<string>();
}
