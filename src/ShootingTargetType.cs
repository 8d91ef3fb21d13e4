/// <summary>
/// Two kinds of shooting target: Ring, value 0, and Mesh, value 1.
/// </summary>
public enum ShootingTargetType
{
    Ring,
    Mesh
}
