/*
 * Keeps its GameObject across scene loads, optionally deactivating it on wake.
 */
using UnityEngine;

public class NotUnloadObject : MonoBehaviour {

    public bool IntantDisable = false;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (IntantDisable)
        {
            gameObject.SetActive(false);
        }
    }
}
