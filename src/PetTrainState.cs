// The tab of the pet training page: refining (xilian), comprehension (wuxing) or cultivation (xiuwei).
public enum PetTrainState
{
    None,
    XILIAN,
    WUXING,
    XIUWEI
}
