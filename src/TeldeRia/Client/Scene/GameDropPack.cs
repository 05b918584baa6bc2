using System.Collections.Generic;

// A pack of goods dropped in the scene. Packs whose models wait to be loaded stand in loadQueue,
// which a world reset empties.
public class GameDropPack
{
    public static readonly Queue<GameDropPack> loadQueue = new Queue<GameDropPack>();
}
