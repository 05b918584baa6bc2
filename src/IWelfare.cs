/// <summary>A page of the welfare window (Welfare is the base of every page).</summary>
public interface IWelfare
{
}
