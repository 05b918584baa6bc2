/*
 * One card record with four integers and a name, filled by SetNode from the ConfigPublicItem
 * attributes ID, Value, Delaydays, LoginDays and Name.
 */
using TeldeRia.Common.Data;
namespace TeldeRia.Common.Config
{
    public class NodeJDCard
    {
        public int ID;

        public int Value;

        public int Delaydays;

        public int LoginDays;

        public string Name;

		public void SetNode(ConfigPublicItem configPublicItem)
		{
			ID=configPublicItem.GetAttributeValue<int>("ID");
			Value=configPublicItem.GetAttributeValue<int>("Value");
			Delaydays=configPublicItem.GetAttributeValue<int>("Delaydays");
			LoginDays=configPublicItem.GetAttributeValue<int>("LoginDays");
			Name=configPublicItem["Name"];
		}
    }
}
