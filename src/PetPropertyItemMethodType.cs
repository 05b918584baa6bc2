// Item lists the pet skill page opens (PetShowApplyItemManager item types 3 and 5, both vitality items).
public enum PetPropertyItemMethodType
{
    Item_VIT = 3,
    Item_Learn_VIT = 5
}
