// Stands in for the maker's SimpleClass<T>: a box holding one value, so a coroutine can hand a
// result back through its argument.
public class SimpleClass<T>
{
	public T Value;
}
