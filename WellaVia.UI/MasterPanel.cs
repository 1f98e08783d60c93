namespace WellaVia.UI
{
	/// <summary>
	/// A panel that hosts widgets, as MasterControl does.
	/// </summary>
	public class MasterPanel : MasterControl
	{
	}
}
