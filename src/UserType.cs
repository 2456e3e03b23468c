/// <summary>
/// A player in the friends lists: login, social ID, list type (TypesData.FRIEND_TYPE_*), picture
/// (a sprite name such as "ui_friends_menu_friend_slot_default_avatar", or a URL) and level
/// (m_Experience); the friend flag of the constructor is not kept. name is the name shown and
/// needHelp is set while the player asks for help.
/// </summary>
public class UserType
{
	public string m_Login;
	public string m_SocialID;
	public string m_Type;
	public string m_URLImage;
	public int m_Experience;

	public string name;
	public bool needHelp;

	public UserType(string login, string socialID, bool friend, string type, string urlImage, int experience)
	{
		m_Login = login;
		m_SocialID = socialID;
		m_Type = type;
		m_URLImage = urlImage;
		m_Experience = experience;
	}

	public string GetLogin
	{
		get { return m_Login; }
	}

	/// <summary>
	/// The list type; hides object.GetType() on this class.
	/// </summary>
	public new string GetType
	{
		get { return m_Type; }
	}

	public string GetURLImage
	{
		get { return m_URLImage; }
	}

	public int GetExperience
	{
		get { return m_Experience; }
	}
}
