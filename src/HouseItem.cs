/*
 * Unity component holding one HouseData reference, read and replaced through houseData.
 */
using UnityEngine;

public class HouseItem : MonoBehaviour
{

    private HouseData _houseData;

    public HouseData houseData
    {
        get
        {
            return _houseData;
        }

        set
        {
            _houseData = value;
        }
    }
}
