/// <summary>
/// Gift record pairing its own uid with the uid of the map object it belongs to, which matches that
/// object's name.
/// </summary>
public class Gift : IStorageItem
{

	private string uid;
	public string Uid {
		get {
			return uid;
		}
		set {
			uid = value;
		}
	}

	private string resourceUid;
	public string ResourceUid {
		get {
			return resourceUid;
		}
		set {
			resourceUid = value;
		}
	}

}
