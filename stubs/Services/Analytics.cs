// Stand-in for the GameAnalytics SDK (GA.API.Design): nothing is sent; each design event is printed.
using System;
using System.Globalization;

public class GA
{
	public static readonly GAApi API = new GAApi();

	public class GAApi
	{
		public readonly GADesign Design = new GADesign();
	}

	public class GADesign
	{
		public void NewEvent(string eventName)
		{
			NewEvent(eventName, null);
		}

		public void NewEvent(string eventName, float? eventValue)
		{
			string value = eventValue.HasValue ? " " + eventValue.Value.ToString(CultureInfo.InvariantCulture) : "";
			Console.WriteLine("[analytics] " + eventName + value);
		}
	}
}
