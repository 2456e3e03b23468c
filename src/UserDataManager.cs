using UnityEngine;

/// <summary>
/// The signed-in player's account: the login every server command is sent for.
/// </summary>
public class UserDataManager : MonoBehaviour
{
    public string login = string.Empty;

    public string GetLogin
    {
        get { return login; }
    }

    /// <summary>
    /// Keeps the account and stores it in PlayerPrefs ("BGLogin", "BGPass"), so the next start
    /// loads the same farm.
    /// </summary>
    public void SetUser(string userLogin, string userPass)
    {
        login = userLogin ?? string.Empty;

        PlayerPrefs.SetString("BGLogin", login);
        PlayerPrefs.SetString("BGPass", userPass ?? string.Empty);
    }
}
