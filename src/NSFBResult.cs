/// <summary>
/// Outcome of a Facebook call: status, raw SDK result and log text.
/// </summary>
public enum NSFBResultStatus
{
	Error = 0,
	Success = 1,
	Canceled = 2
}

public class NSFBResult
	{
		public NSFBResultStatus Status{get; set;}
		public object Result{get; set;}
		public string LogMessage{get; set;}
	}
