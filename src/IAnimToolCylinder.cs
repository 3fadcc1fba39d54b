/// <summary>
/// An animation on a reel symbol that the cylinder item configures from its animation data and
/// switches on and off.
/// </summary>
public interface IAnimToolCylinder : IConfigurable, ISwitchable
{
}
