/*
 * Opens the LabaPopView screen and passes the given trigger to it as view data.
 */
using UIFramework;
using TeldeRia.Common.Data;

public class LaBaPopContext : BaseContext
{
    public LaBaPopContext(LaPaTrigger labaTrigger) : base(UIType.LabaPopView)
   {
       ViewType.Data = labaTrigger;
   }
}
