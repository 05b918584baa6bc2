/*
 * Toggle handlers that switch EasyTouch auto-select and picked-object updating, and add or remove
 * layers 8, 9 and 10 from the 3D pickable layer mask.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {	

	public void SetAutoSelect( bool value) {
		EasyTouch.SetEnableAutoSelect( value);
	}
	
	public void SetAutoUpdate( bool value) {
		EasyTouch.SetAutoUpdatePickedObject( value);
	}
	
	public void Layer1( bool value){		
        LayerMask layers = EasyTouch.Get3DPickableLayer();
		if (value){
			layers = layers | 1<<8;
		}
		else{
			layers = ~layers;
            // With layers L, ~(~L | bit) equals L & ~bit, so only this layer's bit is cleared: L
            // 0x700 loses 0x100 to become 0x600.
            layers = ~(layers | 1 << 8);
		}

		// Set the Layer that EasyTouch will pick
		EasyTouch.Set3DPickableLayer( layers);
	}
	
	public void Layer2( bool value){		
		
		LayerMask layers = EasyTouch.Get3DPickableLayer();
		if (value){
			layers = layers | 1<<9;
		}
		else{
			layers = ~layers;
            layers = ~(layers | 1 << 9);
		}

		// Set the Layer that EasyTouch will pick
		EasyTouch.Set3DPickableLayer( layers);
	}
	
	public void Layer3( bool value){		

		
		LayerMask layers = EasyTouch.Get3DPickableLayer();
		if (value){
			layers = layers | 1<<10;
		}
		else{
			layers = ~layers;
            layers = ~(layers | 1 << 10);
		}

		// Set the Layer that EasyTouch will pick
		EasyTouch.Set3DPickableLayer( layers);
	}	
}
