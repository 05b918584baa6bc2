// Goods categories (a goods node's Categoriy) of the skill books, the four kinds a small book box holds.
public enum GoodsCategory
{
    OccupationSkillCard = 842,
    ElementSkillCard = 843,
    RecoverHPSkillCard = 844,
    RecoverSPSkillCard = 845
}
