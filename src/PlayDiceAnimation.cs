/*
 * Moves the object up and down by dis units per leg while spinning it, for moveTimes legs, then
 * snaps it to a fixed rotation chosen by diceValue and fires cb. Update drives the motion only
 * while bStart is set, and Move clears bStart once the final snap is done.
 */
using UnityEngine;

public class PlayDiceAnimation : MonoBehaviour {
    public delegate void DiceCallback();

    private float currDis;
    private float dis = 30;
    public int diceValue;
    private int dir = 1;
    public bool bStart;
    public DiceCallback cb;
    public int moveTimes;
    private float speed = 600;

    void Awake() {

    }

    void Update() {
        if (bStart) {
            Move(Time.deltaTime);
        }
    }

    public void Start() {

    }

    void Reset() {

    }

    void Move(float t) {
        if (moveTimes > 0) {
            float len = t * speed * dir;
            // Clamps the last step of a leg so it ends exactly dis from where it began: at speed
            // 600 and 0.02 s frames the steps are 12, 12, then 6 to reach 30, after which dir
            // flips and currDis resets for the next leg.
            if (System.Math.Abs(currDis + len) >= System.Math.Abs(dis)) {
                len = System.Math.Abs(dis) - System.Math.Abs(currDis);
                len *= dir;
                currDis += len;
                Vector3 pos1 = transform.localPosition;
                pos1.y += len;
                transform.localPosition = pos1;
                var axis = new Vector3(5550, 4440, 3330);
                transform.Rotate(axis * System.Math.Abs(len / dis));
                dir *= -1;
                moveTimes--;
                currDis = 0;
            }
            else {
                currDis += len;
                Vector3 pos1 = transform.localPosition;
                pos1.y += len;
                transform.localPosition = pos1;
                var axis = new Vector3(3330, 4440, 5550);
                transform.Rotate(axis * System.Math.Abs(len / dis));
            }
        }
        else {
            // Values 4, 2, and 6 or 9 set fixed angles; any other value keeps whatever rotation
            // the bouncing left.
            switch (diceValue) {
                case 4:
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case 2:
                    transform.eulerAngles = new Vector3(0, -90, 0);
                    break;
                case 6:
                case 9:
                    transform.eulerAngles = new Vector3(90, 0, 0);
                    break;
            }
            if (cb != null) {
                cb();
            }
            bStart = false;
        }
    }

    Vector3 ConvertToWorld(Vector3 posi) {
        Vector3 t_World = TeldeRia.Common.Data.GameGlobal.UICamera.ScreenToWorldPoint(posi);
        Vector3 t_vector = transform.InverseTransformPoint(t_World);
        return posi;
    }
}
