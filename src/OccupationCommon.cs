/// <summary>
/// Declares an empty public class with no fields, methods or other members.
/// </summary>
public class OccupationCommon {
}
