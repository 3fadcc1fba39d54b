/*
 * Holds session values in a single shared instance, which the Instance getter creates on first
 * access and returns from then on.
 */
namespace Assets.Main.src.app.model
{
	public class SessionModel
	{
		private  static SessionModel m_Instance;

		public int V;

		public long _CurrencySessionMax;

		public static SessionModel Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new SessionModel();
				}
				return m_Instance;
			}
		}

		public void ShowVideo()
		{
		}
	}
}
