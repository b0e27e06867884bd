namespace DorreVel.Shared.Pages
{
	/// <summary>
	/// The app's life-cycle calls a page takes from App.
	/// </summary>
	public interface IActivities
	{
		void OnSessionEnd();

		void OnResume();

		void OnSleep();

		void OnStart();
	}
}
