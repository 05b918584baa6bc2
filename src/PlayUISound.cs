/*
 * Attaches a UI sound to a Button or Toggle on the same GameObject, selected in the inspector
 * through the Sounds enum. Awake registers one listener, and playSound maps the selected value to
 * the matching public PlayUISound_N method. Each of those methods passes its clip name and the
 * "ui" group to GlobalMethod.PlayUISound, so the methods can also be bound to events directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayUISound : MonoBehaviour
{
    public enum Sounds {
    		none,
    		ui_1,
    		ui_2,
    		ui_3,
    		ui_4,
    		ui_5,
    		ui_6,
    		ui_7,
    		ui_8,
    		ui_9,
    		ui_10,
    		ui_11,
    }
    public Sounds uiSound = Sounds.none;        

    public bool isToggleGroup = false;
    // Use this for initialization
    void Awake()
    {
        // With none selected, no listener is registered, so the component never plays anything.
        if (uiSound == Sounds.none) return;
        var button = this.GetComponent<Button>();
        // A Button takes precedence, and the return means a Toggle on the same object gets no
        // listener.
        if (button != null)
        {
            button.onClick.AddListener(() => {
                playSound();
            });
            return;
        }

        var toggle = this.GetComponent<Toggle>();
        if (toggle != null) {
            toggle.onValueChanged.AddListener((bool boo) => {
                // In group mode only a change to on plays a sound, so a change to off produces no
                // second sound.
                if (isToggleGroup) {
                    if (boo) {
                        playSound();
                    }
                }
                else {
                    playSound();
                }
        });
    }

	}

    /// <summary>
    /// Sounds.none has no case here, so it falls through silently.
    /// </summary>
    void playSound() {
        switch(uiSound) {
        case Sounds.ui_1: PlayUISound_1();break;
        case Sounds.ui_2: PlayUISound_2();break;
        case Sounds.ui_3: PlayUISound_3();break;
        case Sounds.ui_4: PlayUISound_4();break;
        case Sounds.ui_5: PlayUISound_5();break;
        case Sounds.ui_6: PlayUISound_6();break;
        case Sounds.ui_7: PlayUISound_7();break;
        case Sounds.ui_8: PlayUISound_8();break;
        case Sounds.ui_9: PlayUISound_9();break;
        case Sounds.ui_10: PlayUISound_10();break;
        case Sounds.ui_11: PlayUISound_11();break;
        }
    }

    public void PlayUISound_1(){GlobalMethod.PlayUISound("ui_1", "ui");}
	public void PlayUISound_2(){GlobalMethod.PlayUISound("ui_2", "ui");}
	public void PlayUISound_3(){GlobalMethod.PlayUISound("ui_3", "ui");}
	public void PlayUISound_4(){GlobalMethod.PlayUISound("ui_4", "ui");}
	public void PlayUISound_5(){GlobalMethod.PlayUISound("ui_5", "ui");}
	public void PlayUISound_6(){GlobalMethod.PlayUISound("ui_6", "ui");}
	public void PlayUISound_7(){GlobalMethod.PlayUISound("ui_7", "ui");}
	public void PlayUISound_8(){GlobalMethod.PlayUISound("ui_8", "ui");}
	public void PlayUISound_9(){GlobalMethod.PlayUISound("ui_9", "ui");}
	public void PlayUISound_10(){GlobalMethod.PlayUISound("ui_10", "ui");}
	public void PlayUISound_11(){GlobalMethod.PlayUISound("ui_11", "ui");}
}
