public static class MainUIPageType
{
    // The smithy page (SmithyView's pageType1) that holds the strengthen panels.
    public enum PageType
    {
        PT_Smithy = smithyType.strengthen
    }

    // The strengthen panels (SmithyView's pageType2 on that page).
    public enum PageSmithy
    {
        PS_filigree = smithyStrengthenType.normalStrengthen,
        PS_strengthenLocation = smithyStrengthenType.addMagic
    }
}
