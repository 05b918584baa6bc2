// What a trade catalogue entry shows (CatalogueItem.SetActive).
public enum CatalogueType
{
    Search,
    UnReal,
    Trade
}
