/*
 * Flies this object toward a bone of the local player at a fixed speed each frame, then destroys
 * it on arrival. It also destroys it when no target bone can be found. The target is looked up
 * lazily and cached.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using TeldeRia;
using TeldeRia.Client;
using TeldeRia.Client.Kernel;

public class EffectFly : MonoBehaviour {

    Vector3 _trans;
    public Vector3 Trans {
        get { return _trans; }
        set { _trans = value; }
    }

    Transform obj;
    public Transform Obj {
        get {
            // Until a bone is found, the lookup repeats on every access, trying the Bip001 path
            // before the Bip01 path.
            if (obj == null && GameSystem.Instance.PlayerSelf != null) {
                var bTranf = GameSystem.Instance.PlayerSelf.transform.Find("Dummy001/Bip001");
                if (bTranf == null) {
                    bTranf = GameSystem.Instance.PlayerSelf.transform.Find("Dummy001/Bip01");
                }
                if (bTranf != null) {
                    obj = bTranf;
                } }
            return obj;
        }
    }

	// Update is called once per frame
	void Update () {
        MoveTo();

    }

    public void MoveTo() {
        if (Obj == null) {
            GameObject.Destroy(this.gameObject);
            return;
        }

        var dir = Obj.transform.position - transform.position;

        // The object moves 10 units per second whatever the frame rate, so at 60 fps each step is
        // about 0.167 units.
        transform.position += dir.normalized * 10 * Time.deltaTime;
        // While a frame lasts under 0.05 s, the step stays below 0.5 units. The object therefore
        // reaches this radius and snaps to the target before it can overshoot.
        if (Vector3.Distance(Obj.transform.position, transform.position) < 0.5f) {
            transform.position = Obj.transform.position;
            GameObject.Destroy(this.gameObject);
        }

    }

}
