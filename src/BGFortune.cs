using ProtoBuf;

/// <summary>
/// One prize box of the fortune cube, as the server sends it inside BGFortuneBox.BGFortuneBoxResponse.
/// id_sub is the box's UID; id_type is "star" (the star box, whose count is the stars taken plus
/// one), "gold" (in an open reply: gold won from the star box), an item ID (7...) or a decor
/// building ID; state is TypesData.STATE_BUILT once the box has been opened.
/// </summary>
[ProtoContract()]
public class BGFortune
{
	[ProtoMember(1)]
	public string id_sub;

	[ProtoMember(2)]
	public string id_type;

	[ProtoMember(3)]
	public int count;

	[ProtoMember(4)]
	public string state;
}
