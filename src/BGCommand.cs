using ProtoBuf;

namespace BGCommand
{
	/// <summary>
	/// The server's answer to a command: whether it was carried out, and one value the caller
	/// reads (a gift ID after a harvest, the listing UID after a shop purchase or collect, the
	/// milliseconds until the crab or lily comes back). data is never null; it is empty when the
	/// command has nothing to report.
	/// </summary>
	[ProtoContract()]
	public class BGCommandResponse
	{
		[ProtoMember(1)]
		public bool isDone;

		[ProtoMember(2)]
		public string data = string.Empty;
	}
}
