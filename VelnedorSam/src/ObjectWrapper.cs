/*
 * Pairs a port group with an object, used as a row's Tag.
 */
namespace Velnedor.Sam
{
	class ObjectWrapper
	{
		internal PortGroup Group;
		internal ObjectBase Item;

		// Construct from two parts.
		internal ObjectWrapper(PortGroup pg, ObjectBase obj)
		{
			Group = pg;
			Item = obj;
		}
	}
}
