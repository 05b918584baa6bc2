public static class PetTipsPanel
{
    // Where a pet egg tip is opened from (PetTipsContext's fromPack); none, 0, shows no buttons.
    public static class QuerySource
    {
        public const int none = 0;
    }
}
