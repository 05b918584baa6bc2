/*
 * Opens the PetManualView with the given pet state, Manual by default, as its view data.
 */
using UIFramework;
using UIFramework.Core;

public class PetManualContext : BaseContext {

    public PetManualContext(PetState state = PetState.Manual) : base(UIType.PetManualView) {
        ViewType.Data = state;
    }
}
