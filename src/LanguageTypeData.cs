/// <summary>
/// One row of the language data file: a text and its key.
/// </summary>
public class LanguageTypeData
{
	public string ID;
	public string Text;
}
