// Stands in for the maker's Locator. The game only declares a field of this type and never uses it.
public class Locator
{
}
