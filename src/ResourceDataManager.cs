using UnityEngine;

/// <summary>
/// Checks, adds and removes gold and rubies. Each change is written to the coin labels and
/// reported to the tutorial as a resource event.
/// </summary>
public class ResourceDataManager : MonoBehaviour
{
    public bool GoldCheckPrice(int price)
    {
        return ResourceHandler.get.Gold >= price;
    }

    public bool RubyCheckPrice(int price)
    {
        return ResourceHandler.get.Ruby >= price;
    }

    public void AddGold(int amount)
    {
        if (amount <= 0)
        {
            return;
        }

        ResourceHandler.get.Gold += amount;
        UI_UpdateCoin();
        TutorialHandler.get.Check_Resource_Add(TypesData.TYPE_RESOURCE_GOLD, amount);
    }

    public void AddRuby(int amount)
    {
        if (amount <= 0)
        {
            return;
        }

        ResourceHandler.get.Ruby += amount;
        UI_UpdateCoin();
        TutorialHandler.get.Check_Resource_Add(TypesData.TYPE_RESOURCE_RUBY, amount);
    }

    /// <summary>
    /// Callers check the price first. A removal larger than the stock leaves zero, never less.
    /// A price of zero changes nothing and raises no event.
    /// </summary>
    public void RemoveGold(int amount)
    {
        if (amount <= 0)
        {
            return;
        }

        ResourceHandler.get.Gold = Mathf.Max(0, ResourceHandler.get.Gold - amount);
        UI_UpdateCoin();
        TutorialHandler.get.Check_Resource_Remove(TypesData.TYPE_RESOURCE_GOLD, amount);
    }

    public void RemoveRuby(int amount)
    {
        if (amount <= 0)
        {
            return;
        }

        ResourceHandler.get.Ruby = Mathf.Max(0, ResourceHandler.get.Ruby - amount);
        UI_UpdateCoin();
        TutorialHandler.get.Check_Resource_Remove(TypesData.TYPE_RESOURCE_RUBY, amount);
    }

    /// <summary>
    /// Writes both amounts into the coin display's labels.
    /// </summary>
    public void UI_UpdateCoin()
    {
        UICoin uiCoin = Singleton<UICoin>.Instance;
        if (uiCoin == null)
        {
            return;
        }

        if (uiCoin.GoldLabel != null)
        {
            uiCoin.GoldLabel.text = ResourceHandler.get.Gold.ToString();
        }
        if (uiCoin.RubyLabel != null)
        {
            uiCoin.RubyLabel.text = ResourceHandler.get.Ruby.ToString();
        }
    }
}
