/// <summary>
/// Two plain result structs: a deploy spot (flag, layer index, sort order, local x) and a build
/// spot (flag, x).
/// </summary>
public struct NewPositionToDeploy
{
    public bool _CanDeploy;
    public int _LayerIndex;
    public float _OrderInLayer;
    public float _LocalPositionX;
}

public struct PositionToBuilding
{
    public bool _CanBuild;
    public float _PositionX;
}
