// The script a map's scene prop gets when SceneObjectManger spawns it.
public enum SceneObjectScriptType
{
    Kun,
    HuDie_Brige,
    HuDie_Brige_Trigger,
    HuDie_Audio_Trigger,
    HuDie_Fly,
    HuDie_Fly_Trigger,
    FeiYu_Brige,
    FeiYu_Brige_Trigger,
    Kun_Audio,
    MainCityFlower,
    MainCityFlowerTrigger,
    TaiJiDoor,
    DancerCP,
    SoldierActionTrigger,
    KunShakeAnim,
    DancerAudioPlayer
}
