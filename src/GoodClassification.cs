namespace NKCG
{
    // Goods categories (a goods node's Categoriy) that the quick-use popup treats apart; the potion numbers are not fixed by the code.
    public enum GoodClassification
    {
        Ring = 6,
        GoodChiyaoshui = 26,
        GoodFuHuoyao = 27,
        scratchTicket = 819,
        SKillBook = 842
    }
}
