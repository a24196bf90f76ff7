// Stand-in for the curved UI asset's vertex effect (not the asset itself): ReconstructGraphic
// asks the graphic on the same object to be rebuilt.
using UnityEngine.UI;

public class CurvedUIVertexEffect : BaseMeshEffect
{
    public override void ModifyMesh(VertexHelper vh) { }

    public void ReconstructGraphic()
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null) graphic.SetAllDirty();
    }
}
