using UnityEngine;

/// <summary>
/// Holds the player's gold and rubies. Every change goes through ResourceDataManager, which keeps
/// the coin display in step.
/// </summary>
public class ResourceHandler : MonoBehaviour
{
    #region Members
    public ResourceDataManager resourceDataManager;

    public int Gold;
    public int Ruby;
    #endregion

    #region Accessors
    public static ResourceHandler get { get { return Singleton<ResourceHandler>.Instance; } }

    public ResourceDataManager data { get { return resourceDataManager; } }
    #endregion

    /// <summary>
    /// Slot 0 of the load response holds the gold and slot 1 the rubies.
    /// </summary>
    public void Network_UpdateData(object networkResponseData)
    {
        BGLoadingData.BGLoadingDataResponse loadingData = networkResponseData as BGLoadingData.BGLoadingDataResponse;

        Gold = Mathf.Max(0, loadingData.data.count[0]);
        Ruby = Mathf.Max(0, loadingData.data.count[1]);

        data.UI_UpdateCoin();
    }
}
