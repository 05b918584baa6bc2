// Stand-in for the ScriptableData library: one element of a parsed script (a value, a call or a call with a block).
namespace ScriptableData
{
    public interface ISyntaxComponent
    {
        string GetId();
    }
}
