// Tween library replacement: the sequence type (src names it only in `using Sequence = Holoville.HOTween.Sequence;`).
namespace Holoville.HOTween
{
	/// <summary>The library's tween group. No file builds one; the type exists for the aliases that name it, and
	/// it gains members when a caller needs them.</summary>
	public sealed class Sequence
	{
		Sequence() { }
	}
}
