// Stands in for the maker's Repository<T>: a collection of config items found by their ID.
// An interface, so that a config list (which derives from Serializable<>) can be one.
public interface Repository<T>
{
	T GetByID(string id);
}
