namespace JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic
{
    /// <summary>
    /// One chat emoji: ShowName is the token typed into a message, ImageName the sprite
    /// ("emoji-" + ImageName + frame 1..5).
    /// </summary>
    public class ChatSymbol
    {
        public int Id;
        public string ImageName;
        public string ShowName;
    }
}
