// A pet's stage (pinjie), 1 to 4.
public enum PetPinJie
{
    LianShenQi = 1,
    JinYinZhang = 2,
    YueYaChuan = 3,
    QinJianBa = 4
}
