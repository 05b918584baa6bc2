namespace TeldeRia.Common.Manager
{
    // The parameters of an effect attack notice (EffectAttackNotifyHandler; no fields are read).
    public class TriggerParams
    {
    }
}
