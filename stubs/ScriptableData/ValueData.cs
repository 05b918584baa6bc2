// Stand-in for the ScriptableData library: a plain parameter (number, word or quoted string) of a call.
namespace ScriptableData
{
    public class ValueData : ISyntaxComponent
    {
        private string m_Id;

        public ValueData(string id)
        {
            m_Id = id;
        }

        public string GetId()
        {
            return m_Id;
        }
    }
}
