/// <summary>
/// Where a PackItem cell is shown; it decides what the cell shows and does on a click.
/// </summary>
public enum PackItemType
{
    None,
    InPack,
    OnBody,
    InWarehouse,
    WarehouseRight,
    InSmallBookBox,
    SmallBookBoxRight,
    RecycleLeft,
    RecycleRight,
    SmithyEquip,
    SmithyCostL,
    SmithyCostS,
    SmithyMerge,
    SmithyMergeTarget,
    SmithyStoneSmurfs,
    MagicWeaponItem
}
