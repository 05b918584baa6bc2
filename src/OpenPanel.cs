// Where PhotoManager takes a photo from.
public enum OpenPanel
{
    Album
}
