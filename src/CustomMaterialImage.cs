using UnityEngine;
using UnityEngine.UI;

//Extends the standard Image component to create your own instance of the material used when
//applying the UI shader to the sprite, so editing it will not create a new material
public class CustomMaterialImage : Image {
    private Material _customMaterial;

    public Material CustomMaterial { get { return _customMaterial; } }

    public override Material GetModifiedMaterial(Material baseMaterial) {
        if (_customMaterial != null) {
            Destroy(_customMaterial);
        }
        _customMaterial = new Material(baseMaterial);
        _customMaterial.CopyPropertiesFromMaterial(base.GetModifiedMaterial(baseMaterial));
        return _customMaterial;
    }
}
