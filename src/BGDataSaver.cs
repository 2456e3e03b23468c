/// <summary>
/// Reads the binary copy of a data file: a Resources asset with the .bytes extension (the copy of
/// "Data/tutorial" is asked for as "Data/tutorial.bin" and lives in Resources/Data/tutorial.bin.bytes)
/// holding the same List&lt;T&gt; XML as the file it copies, so it is read the same way. A missing
/// copy gives an empty list.
/// </summary>
public class BGDataSaver<T> : XMLManager<T>
{
}
