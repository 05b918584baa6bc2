/*
 * Opens the PetPop view and carries the pet data it displays in streamPetdata.
 */
using TeldeRia.Common.Data;
using UIFramework;
using UIFramework.Core;

public class PetPopContext : BaseContext {

    public PetClientData streamPetdata;

    public PetPopContext(PetClientData srd) : base(UIType.PetPop) {
        streamPetdata = srd;
    }
}
