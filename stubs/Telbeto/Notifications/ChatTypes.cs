// Stands in for the chat row kinds of the zenmetor.Telbeto SDK (namespace zenmetor.Telbeto.Notifications)
// that the league chat uses as table positions: the league header row, and the slot below the header and
// the load-earlier row where older lines are inserted.
namespace zenmetor.Telbeto.Notifications
{
	public enum ChatTypes
	{
		League = 0,
		Older = 2
	}
}
